using System;
using System.Linq;
using System.Threading.Tasks;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase
{
    /// <summary>
    /// Offers the running modes with the current one selected, asks the broker for the chosen
    /// one and hands over to the transition dialog.
    /// </summary>
    public class SwitchRunningModePresenter : SelfServicePresenterBase<ISwitchRunningModePresenterOutput>, ISwitchRunningModePresenterInput
    {
        private readonly ISwitchRunningModeRouter _router;
        private RunningMode? _currentRunningMode;

        public SwitchRunningModePresenter(SelfServiceInteractor interactor, ISwitchRunningModeRouter router) : base(interactor)
        {
            _router = router;
        }

        public override async Task BeginUseCase()
        {
            var workspace = await DescribeWorkspaceAsync();
            if (workspace == null)
            {
                return;
            }

            _currentRunningMode = workspace.RunningMode;
            // The view parses each name back with Enum.Parse, so the enum's own names are sent.
            var modes = Enum.GetValues(typeof(RunningMode)).Cast<RunningMode>().Select(m => m.ToString()).ToList();
            Output.SetRunningModeList(modes, workspace.RunningMode);
        }

        public async void SwitchRunningMode(RunningMode runningMode)
        {
            if (runningMode == _currentRunningMode)
            {
                return;
            }

            if (await PerformAsync(new ResourceActionRequest { Action = ResourceAction.ModifyRunningMode, RunningMode = runningMode }))
            {
                // The dialog closes first: a page opened from it would be owned by it, and close with it.
                Output.CloseDialog();
                _router.ShowTransitionPage(runningMode);
            }
        }
    }
}
