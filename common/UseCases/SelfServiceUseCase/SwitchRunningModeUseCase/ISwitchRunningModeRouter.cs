using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase
{
    public interface ISwitchRunningModeRouter
    {
        /// <summary>
        /// Opens the dialog that follows the switch until the new mode is in place.
        /// </summary>
        void ShowTransitionPage(RunningMode newRunningMode);
    }
}
