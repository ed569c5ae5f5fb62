/*
 * Shell view model that exposes a single bindable command for managing registrations and forwards
 * it to the shell presenter.
 */
using WorkSpacesClient.Common.UseCases.ShellUseCase;
using WindowsViewModel = WorkSpacesClient.Windows.UseCases.ShellUseCase.ShellViewModel;
using Presenter = WorkSpacesClient.Common.UseCases.ShellUseCase.ShellPresenter;
using IPresenterInput = WorkSpacesClient.Common.UseCases.ShellUseCase.IShellPresenterInput;
using IPresenterOutput = WorkSpacesClient.Common.UseCases.ShellUseCase.IShellPresenterOutput;
using WorkSpacesClient.Windows.Infrastructure;
using WorkSpacesClient.Windows.UI;

namespace WorkSpacesClient.Windows.UseCases.ShellUseCase
{
    public class ShellViewModel
        : WindowsViewModelBase<IPresenterInput>, IPresenterOutput
    {

        public ShellViewModel()
        {
            // The command is wired here, but running it calls through the base class's Presenter,
            // so the Presenter must be set before the command executes.
            ManageRegistrationsCommand = new RelayCommand(NavigateToManageRegistrations);
        }

        private void NavigateToManageRegistrations()
        {
            Presenter.NavigateToManageRegistrations();
        }

        public RelayCommand ManageRegistrationsCommand { get; set; }
    }
}
