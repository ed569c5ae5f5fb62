using System.Collections.Generic;
using WorkSpacesClient.Common.InSession.Highlander.Message;

namespace WorkSpacesClient.Common.InSession.Plugins
{
    /// <summary>
    /// Loads the channel plugins a session's policies switch on.
    /// </summary>
    public abstract class HighlanderPluginLoaderBase
    {
        /// <summary>
        /// Despite its name: the plugins that must NOT start on load but only when asked to.
        /// The smart-card plugin is started by the sign-in, before the session.
        /// </summary>
        protected static readonly HashSet<string> ShouldPluginAutoStart = new HashSet<string>
        {
            GetPluginNameFromPolicyName(MessageConstant.SMARTCARD_POLICY_NAME)
        };

        /// <summary>
        /// Policy keys map to plugin names by dropping everything up to the policy prefix, for
        /// example "plugin_audio_in" to "audio_in".
        /// </summary>
        protected static string GetPluginNameFromPolicyName(string policyName)
        {
            var index = policyName.IndexOf(MessageConstant.POLICY_PREFIX, System.StringComparison.Ordinal);
            return index < 0 ? policyName : policyName.Substring(index + MessageConstant.POLICY_PREFIX.Length);
        }

        public abstract void LoadPluginsWithPolicies(Dictionary<string, int> policies);

        public abstract void CleanUpPlugins();

        protected abstract void DeregisterPlugin(int channelId);

        public abstract void LoadSmartCardPlugin();

        public abstract void StopSmartCardPlugin();
    }
}
