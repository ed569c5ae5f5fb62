/*
 * Opens the transition dialog that follows a running-mode switch, handing the requested mode to
 * both the new view model and its presenter while the dialog is set up.
 */
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase;
using WorkSpacesClient.Windows.Infrastructure.Dialog;

namespace WorkSpacesClient.Windows.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase
{
    class SwitchRunningModeRouter : ISwitchRunningModeRouter
    {
        private readonly DialogService _dialogService;

        public SwitchRunningModeRouter(DialogService dialogService)
        {
            _dialogService = dialogService;
        }

        public void ShowTransitionPage(RunningMode newRunningMode)
        {
            // The setup callback gives the view model and the presenter the same mode, so the
            // displayed message and the presenter's work refer to one target mode.
            _dialogService.ShowDialog<SwitchRunningModeTransitionViewModel, SwitchRunningModeTransitionPresenter, ISwitchRunningModeTransitionPresenterInput, ISwitchRunningModeTransitionPresenterOutput>(false,
                (viewModel, presenter) =>
                {
                    viewModel.SetNewRunningMode(newRunningMode);
                    presenter.SetNewRunningMode(newRunningMode);
                },
                false
            );
        }
    }
}
