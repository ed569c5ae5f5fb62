namespace WorkSpacesClient.Common.InSession.Plugins
{
    /// <summary>
    /// A loaded channel plugin.
    /// </summary>
    public interface IPluginDetails
    {
        PluginType PluginType { get; }

        /// <summary>
        /// Stops the plugin and releases it; the session is ending.
        /// </summary>
        void Cleanup();
    }
}
