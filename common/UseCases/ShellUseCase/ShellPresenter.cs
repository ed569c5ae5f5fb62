using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.ShellUseCase
{
    /// <summary>
    /// The main window's own actions: managing registrations opens the registration page.
    /// </summary>
    public class ShellPresenter : PresenterBase<IShellPresenterOutput>, IShellPresenterInput
    {
        private readonly IShellRouter _router;

        public ShellPresenter(IShellRouter router)
        {
            _router = router;
        }

        public void NavigateToManageRegistrations()
        {
            _router.NavigateToRegisterUseCase();
        }
    }
}
