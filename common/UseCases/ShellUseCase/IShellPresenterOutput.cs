using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.ShellUseCase
{
    /// <summary>
    /// The main window's chrome; the shell sends it nothing.
    /// </summary>
    public interface IShellPresenterOutput : IPresenterOutputBase
    {
    }
}
