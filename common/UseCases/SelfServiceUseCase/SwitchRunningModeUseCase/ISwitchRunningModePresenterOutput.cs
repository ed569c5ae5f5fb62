using System.Collections.Generic;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase
{
    public interface ISwitchRunningModePresenterOutput : ISelfServicePresenterOutput
    {
        /// <summary>
        /// The offered modes by their exact <see cref="RunningMode"/> names, and the current mode.
        /// </summary>
        void SetRunningModeList(List<string> runningModeList, RunningMode currentRunningMode);

        void CloseDialog();
    }
}
