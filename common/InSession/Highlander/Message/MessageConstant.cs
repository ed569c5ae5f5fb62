using System.Collections.Generic;
using WorkSpacesClient.Common.InSession.Plugins;

namespace WorkSpacesClient.Common.InSession.Highlander.Message
{
    /// <summary>
    /// Names of the session policies that switch channel plugins on: "plugin_" and the plugin's
    /// name, which is also the name of its library.
    /// </summary>
    public static class MessageConstant
    {
        public const string POLICY_PREFIX = "plugin_";
        public const string AUDIO_POLICY_NAME = POLICY_PREFIX + "audio_in";
        public const string SMARTCARD_POLICY_NAME = POLICY_PREFIX + "smart_card";

        public static readonly IReadOnlyDictionary<string, int> PluginsPolicyNameToPluginIdMap = new Dictionary<string, int>
        {
            { POLICY_PREFIX + "clipboard", (int)PluginType.Clipboard },
            { POLICY_PREFIX + "printer", (int)PluginType.Printer },
            { AUDIO_POLICY_NAME, (int)PluginType.AudioIn },
            { POLICY_PREFIX + "timezone", (int)PluginType.TimeZone },
            { SMARTCARD_POLICY_NAME, (int)PluginType.SmartCard },
            { POLICY_PREFIX + "video_in", (int)PluginType.VideoIn },
            { POLICY_PREFIX + "usb", (int)PluginType.USBToHost }
        };
    }
}
