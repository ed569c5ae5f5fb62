using System.ComponentModel;

namespace WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction
{
    /// <summary>
    /// How a desktop runs: stopped when idle, or always on. The names cross to the view as
    /// strings and are parsed back by name, so they stay exactly as written.
    /// </summary>
    public enum RunningMode
    {
        [Description("Auto stop")]
        AUTO_STOP,

        [Description("Always on")]
        ALWAYS_ON
    }
}
