namespace WorkSpacesClient.Common.InSession.Plugins
{
    /// <summary>
    /// The channel plugins; each value is the plugin's channel id.
    /// </summary>
    public enum PluginType
    {
        Clipboard = 1,
        Printer = 2,
        AudioIn = 3,
        TimeZone = 4,
        SmartCard = 5,
        VideoIn = 6,
        USBToHost = 7
    }
}
