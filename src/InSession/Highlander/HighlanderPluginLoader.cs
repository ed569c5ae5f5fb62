/*
 * Loads the session's virtual-channel plugins from a dictionary of policy names and values. It
 * records every plugin that loads into AvailablePlugins, and the typed lookup properties and
 * CleanUpPlugins both work from that list. Native plugins are built through PluginSummary and
 * PluginDetails and are kept only if SetupPlugin succeeds. Audio-in and video-in can instead be
 * served by protocol plugin objects when their policies ask for it. The SmartCard plugin can also
 * be loaded early on the control channel with LoadSmartCardPlugin, and StopSmartCardPlugin tears
 * down only that early instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WorkSpacesClient.Common.InSession;
using WorkSpacesClient.Common.InSession.Highlander.Message;
using WorkSpacesClient.Common.InSession.Plugins;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Infrastructure.ExceptionHandler;

namespace WorkSpacesClient.Windows.InSession.Highlander
{
    public class HighlanderPluginLoader : HighlanderPluginLoaderBase
    {
        /// <summary>
        /// Handed to every AudioInProtocolPlugin this loader creates.
        /// </summary>
        private readonly IMainThread _mainThread;

        private IEnumerable<PluginSummary> _possiblePlugins = new List<PluginSummary>()
                                                              {
                                                                  new PluginSummary((int)PluginType.Clipboard, "clipboard"),
                                                                  new PluginSummary((int)PluginType.Printer, "printer"),
                                                                  new PluginSummary((int)PluginType.AudioIn, "audio_in"),
                                                                  new PluginSummary((int)PluginType.TimeZone, "timezone"),
                                                                  new PluginSummary((int)PluginType.SmartCard, "smart_card", false)
                                                              };

        /// <summary>
        /// Holds native PluginDetails and protocol plugins side by side, in load order.
        /// CleanUpPlugins never clears it, so calling it twice cleans the same entries again.
        /// </summary>
        public List<IPluginDetails> AvailablePlugins = new List<IPluginDetails>();

        // Minimum supported OS version for video in via protocol.
        // OS Version 14343 includes the fix for CR 624419378; without this fix we would crash
        // the desktop (BSOD) with some audio cards while sending video input to the agent.
        private readonly Version _minimumVideoInProtocolOsVersion = new Version(10, 0, 14343, 0);

        public HighlanderPluginLoader(IMainThread mainThread)
        {
            _mainThread = mainThread;
        }

        public override void LoadPluginsWithPolicies(Dictionary<string, int> policies)
        {
            // The key must be present and non-zero. A missing key and a value of 0 both skip the
            // protocol audio-in path.
            if (policies.ContainsKey("audio_in_protocol")
                && policies["audio_in_protocol"] != 0)
            {
                Log.Warning("Loading Audio In Plugin via Protocol key2");
                var audioInPlugin = new AudioInProtocolPlugin(_mainThread);
                AvailablePlugins.Add(audioInPlugin);
                audioInPlugin.Start();
                // If audio in protocol is on then just remove audio policy,
                // thus stopping the registration of the existing raw audio in plugin.
                if (policies.ContainsKey(MessageConstant.AUDIO_POLICY_NAME))
                {
                    // This removes the entry from the caller's dictionary, so the change is
                    // visible after the call returns. It runs before the loops below enumerate the
                    // dictionary, which keeps them from being modified during enumeration.
                    policies.Remove(MessageConstant.AUDIO_POLICY_NAME);
                }
            }

            // A first full pass sets these flags, so the second pass sees them no matter where the
            // keys sit in the dictionary. Only a value of exactly 1 enables a flag; 2 leaves it
            // false.
            var enableVideoIn = false;
            var enableAudioIn = false;
            // Get c_audio_in_protocol and c_video_in_protocol
            foreach (var policy in policies)
            {
                if (policy.Key == "c_audio_in_protocol")
                {
                    enableAudioIn = policy.Value == 1;
                }
                else if (policy.Key == "c_video_in_protocol")
                {
                    enableVideoIn = policy.Value == 1;
                }
            }

            // Only keys that contain POLICY_PREFIX and have a positive value are considered. A
            // value of 0 or below skips the plugin.
            foreach (var policy in policies)
            {
                if (policy.Key.Contains(MessageConstant.POLICY_PREFIX) && policy.Value > 0)
                {
                    string pluginName = GetPluginNameFromPolicyName(policy.Key);

                    // Policy keys with no entry in the id map are silently ignored.
                    if (MessageConstant.PluginsPolicyNameToPluginIdMap.TryGetValue(policy.Key, out int pluginId))
                    {
                        // The SmartCard plugin is skipped entirely on a 32-bit OS rather than
                        // attempted.
                        if (pluginId == (int)PluginType.SmartCard && !Environment.Is64BitOperatingSystem)
                        {
                            Log.Warning("Stopped loading the SmartCard plugin due to being on a 32 bit OS");
                            continue;
                        }

                        PluginDetails pluginDetails;

                        // When the protocol flag is on, this replaces the native audio-in DLL. No
                        // PluginDetails is created for this policy.
                        if (pluginId == (int)PluginType.AudioIn && enableAudioIn)
                        {
                            Log.Warning("Loading Audio In Plugin via Protocol");
                            var audioInPlugin = new AudioInProtocolPlugin(_mainThread);
                            AvailablePlugins.Add(audioInPlugin);
                            audioInPlugin.Start();
                        }
                        else if (pluginId == (int)PluginType.VideoIn && enableVideoIn)
                        {
                            Version agentOsVersion = Environment.OSVersion.Version;
                            // The full four-part version is compared. For example, 10.0.14342.0
                            // fails and the policy is skipped, while 10.0.14343.0 and later pass.
                            if (!IsVideoInProtocolSupported(agentOsVersion))
                            {
                                Log.Error($"Video In via protocol is not supported on the current OS version: {agentOsVersion}");
                                continue;
                            }

                            Log.Warning("Loading Video In Plugin via Protocol");
                            // Unlike the audio-in protocol plugin, this object is added without a
                            // Start call here.
                            var videoInPlugin = new VideoInProtocolPlugin();
                            AvailablePlugins.Add(videoInPlugin);
                        }
                        else
                        {
                            // AutoStart is true only when the plugin name is absent from
                            // ShouldPluginAutoStart.
                            var info = new PluginSummary(pluginId, pluginName, !ShouldPluginAutoStart.Contains(pluginName));
                            pluginDetails = info.ConstructDetails();
                            // A failed DLL load or export lookup returns false, and the plugin is
                            // left out of the list.
                            if (pluginDetails.SetupPlugin())
                                AvailablePlugins.Add(pluginDetails);
                        }
                    }
                }
            }
        }

        public override void CleanUpPlugins()
        {
            // Each entry runs its own stop, deinit and deregister sequence, in load order.
            foreach (var plugin in AvailablePlugins)
            {
                plugin.Cleanup();
            }
        }

        protected override void DeregisterPlugin(int channelId)
        {
            // Deregisters by channel id only; the plugin stays in AvailablePlugins.
            HighlanderWrapper.plugin_deregister(channelId);
        }

        /// <summary>
        /// Needed to do a partial load of the SmartCard plugin. Since the registration
        /// of the HID -> SC plugin is an essential step in the connection sequence, we
        /// need to perform it before we receive the first X509 certificate.
        /// </summary>
        public override void LoadSmartCardPlugin()
        {
            Log.Debug("Loading SmartCard plugin");
            var pluginName = GetPluginNameFromPolicyName(MessageConstant.SMARTCARD_POLICY_NAME);
            var info = new PluginSummary((int)PluginType.SmartCard, pluginName, !ShouldPluginAutoStart.Contains(pluginName));
            var pluginDetails = info.ConstructDetails();
            // Passing true registers the plugin on the control channel rather than the regular
            // plugin channel.
            if (pluginDetails.SetupPlugin(true))
            {
                AvailablePlugins.Add(pluginDetails);
                // StopSmartCardPlugin relies on this flag to tell the early instance apart from
                // the in-session one.
                pluginDetails.LoadedInControlChannel = true;
            }
            else
            {
                // This type of exception will interrupt the connect process to client
                Log.Error("Unable to load SmartCard plugin");
                throw new WorkspacesClientException(ErrorCode.InSessionGenericError, "Unable to load the SmartCard plugin");
            }
        }

        public override void StopSmartCardPlugin()
        {
            Log.Debug("Stopping SmartCard plugin");
            // The property re-searches AvailablePlugins on every access. Null here means no
            // SmartCard entry exists or the first match is not a PluginDetails.
            if (SmartCardPlugin == null || SmartCardPlugin.Started == false)
            {
                Log.Debug("SmartCard plugin is null or already stopped");
                return;
            }

            if (SmartCardPlugin.LoadedInControlChannel == false)
            {
                // The actual, non-partial SmartCard plugin loads magically,
                // and will be destroyed by the worker loop,
                // but we pass it to the control channel at creation (partial loading).
                // If we tried to destroy it here, Highlander would crash (core dump).
                Log.Debug("In-session SmartCard plugin can't be stopped here");
                return;
            }

            // The order matters: the plugin is stopped, then deregistered from the control
            // channel, then deinitialized, and only then dropped from the list.
            Log.Debug("Stopping pre-session SmartCard plugin");
            SmartCardPlugin?.Stop();
            if (SmartCardPlugin?.Plugin != null)
                HighlanderWrapper.control_plugin_deregister(SmartCardPlugin.Plugin);
            SmartCardPlugin?.DeInitialize();
            // After removal, SmartCardPlugin returns null unless another SmartCard entry was
            // loaded.
            AvailablePlugins?.Remove(SmartCardPlugin);
        }

        /// <summary>
        /// Each lookup returns the first plugin of the matching type, or null. The casting variants
        /// also return null when the first match is of another class.
        /// </summary>
        public PluginDetails SmartCardPlugin => AvailablePlugins.FirstOrDefault(p => p.PluginType == PluginType.SmartCard) as PluginDetails;
        public IPluginDetails VideoInPlugin => AvailablePlugins.FirstOrDefault(p => p.PluginType == PluginType.VideoIn);
        public IPluginDetails AudioInPlugin => AvailablePlugins.FirstOrDefault(p => p.PluginType == PluginType.AudioIn);
        public UsbPlugin USBRemoterPlugin => AvailablePlugins.FirstOrDefault(p => p.PluginType == PluginType.USBToHost) as UsbPlugin;

        private bool IsVideoInProtocolSupported(Version version)
        {
            // Uses Version's ordering, which compares major, minor, build and revision in turn.
            return version >= _minimumVideoInProtocolOsVersion;
        }
    }
}
