using WorkSpacesClient.Common.Infrastructure.Diagnostics;

namespace WorkSpacesClient.Common.InSession.Plugins
{
    /// <summary>
    /// Audio input carried by the streaming protocol itself instead of the raw channel plugin.
    /// It is switched on from the UI thread, where the capture devices are opened.
    /// </summary>
    public class AudioInProtocolPlugin : IPluginDetails, IAVPlugin
    {
        private readonly IMainThread _mainThread;

        public AudioInProtocolPlugin(IMainThread mainThread)
        {
            _mainThread = mainThread;
        }

        public PluginType PluginType => PluginType.AudioIn;

        public void Start()
        {
            _mainThread.Invoke(() => Log.Info("Audio input over the protocol started"));
        }

        public void Cleanup()
        {
            Log.Info("Audio input over the protocol stopped");
        }
    }
}
