using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;

namespace WorkSpacesClient.Windows.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase
{
    /// <summary>
    /// A running mode offered in the dialog, with its description; IsSelected marks the current one.
    /// </summary>
    public class RunningModeOption
    {
        public RunningModeOption(RunningMode runningMode, string description, bool isSelected)
        {
            RunningMode = runningMode;
            Description = description;
            IsSelected = isSelected;
        }

        public RunningMode RunningMode { get; }

        public string Description { get; }

        public bool IsSelected { get; }
    }
}
