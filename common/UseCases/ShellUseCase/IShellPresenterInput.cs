/*
 * The main window's input: asks to manage the saved registrations.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.ShellUseCase
{
    public interface IShellPresenterInput : IPresenterInputBase
    {
        void NavigateToManageRegistrations();
    }
}
