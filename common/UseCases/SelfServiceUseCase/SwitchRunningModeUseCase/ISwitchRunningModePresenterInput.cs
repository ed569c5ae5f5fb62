/*
 * SwitchRunningModePresenter ignores a mode equal to the current one, and otherwise asks the
 * broker to switch.
 */
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase
{
    public interface ISwitchRunningModePresenterInput : IPresenterInputBase
    {
        void SwitchRunningMode(RunningMode runningMode);
    }
}
