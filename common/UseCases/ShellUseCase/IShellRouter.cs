/*
 * The shell's only route: opening the registration page.
 */
namespace WorkSpacesClient.Common.UseCases.ShellUseCase
{
    public interface IShellRouter
    {
        void NavigateToRegisterUseCase();
    }
}
