using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.AboutWorkspaceUseCase
{
    /// <summary>
    /// The about dialog only shows what the presenter sends; it asks nothing of it.
    /// </summary>
    public interface IAboutWorkspacePresenterInput : IPresenterInputBase
    {
    }
}
