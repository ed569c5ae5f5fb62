using WorkSpacesClient.Common.Infrastructure.Diagnostics;

namespace WorkSpacesClient.Common.InSession.Plugins
{
    /// <summary>
    /// Video input carried by the streaming protocol itself; the camera is chosen by the user.
    /// </summary>
    public class VideoInProtocolPlugin : IPluginDetails, IAVPlugin
    {
        public PluginType PluginType => PluginType.VideoIn;

        public void Cleanup()
        {
            Log.Info("Video input over the protocol released");
        }
    }
}
