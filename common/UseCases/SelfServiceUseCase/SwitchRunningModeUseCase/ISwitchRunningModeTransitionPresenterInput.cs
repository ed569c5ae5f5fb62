/*
 * CancelPolling ends the wait for the new running mode without showing a result.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase
{
    public interface ISwitchRunningModeTransitionPresenterInput : IPresenterInputBase
    {
        void CancelPolling();
    }
}
