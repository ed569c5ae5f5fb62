using System;
using System.Linq;
using System.Threading.Tasks;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase
{
    /// <summary>
    /// Offers the running modes with the current one selected, asks the broker for the chosen
    /// one and hands over to the transition dialog.
    /// </summary>
    public class SwitchRunningModePresenter : PresenterBase<ISwitchRunningModePresenterOutput>, ISwitchRunningModePresenterInput
    {
        private readonly SelfServiceInteractor _interactor;
        private readonly ISwitchRunningModeRouter _router;
        private RunningMode? _currentRunningMode;

        public SwitchRunningModePresenter(SelfServiceInteractor interactor, ISwitchRunningModeRouter router)
        {
            _interactor = interactor;
            _router = router;
        }

        public override async Task BeginUseCase()
        {
            RunningMode current = default;
            var error = await SelfServiceInteractor.RunAsync(async () => current = (await _interactor.DescribeWorkspaceAsync()).RunningMode);
            if (IsDisposed)
            {
                return;
            }

            if (error != null)
            {
                Output.ShowErrorWithoutRetry(error);
                return;
            }

            _currentRunningMode = current;
            // The view parses each name back with Enum.Parse, so the enum's own names are sent.
            var modes = Enum.GetValues(typeof(RunningMode)).Cast<RunningMode>().Select(m => m.ToString()).ToList();
            Output.SetRunningModeList(modes, current);
        }

        public async void SwitchRunningMode(RunningMode runningMode)
        {
            if (runningMode == _currentRunningMode)
            {
                return;
            }

            var error = await SelfServiceInteractor.RunAsync(() => _interactor.PerformAsync(
                new ResourceActionRequest { Action = ResourceAction.ModifyRunningMode, RunningMode = runningMode }));
            if (IsDisposed)
            {
                return;
            }

            if (error == null)
            {
                _router.ShowTransitionPage(runningMode);
                Output.CloseDialog();
            }
            else
            {
                Output.ShowErrorWithoutRetry(error);
            }
        }
    }
}
