/*
 * A polling run ends with at most one call: ShowSuccess or ShowError.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase
{
    public interface ISwitchRunningModeTransitionPresenterOutput : IPresenterOutputBase
    {
        void ShowError();

        void ShowSuccess();
    }
}
