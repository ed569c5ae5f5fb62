/*
 * Pairs a channel id and name with an AutoStart flag (true by default). ConstructDetails builds a
 * UsbPlugin for the USBToHost channel and a plain PluginDetails for every other id.
 */
using WorkSpacesClient.Common.InSession.Plugins;

namespace WorkSpacesClient.Windows.InSession.Highlander
{
    public class PluginSummary
    {
        public int ChannelId { get; }
        public string ChannelName { get; }
        public bool AutoStart { get; }

        public PluginSummary(int channelId, string channelName, bool autoStart = true)
        {
            ChannelId = channelId;
            ChannelName = channelName;
            AutoStart = autoStart;
        }

        public PluginDetails ConstructDetails()
        {
            switch (ChannelId)
            {
                case (int)PluginType.USBToHost:
                    return new UsbPlugin(this);
                default:
                    return new PluginDetails(this);
            }
        }
    }
}
