namespace WorkSpacesClient.Common.InSession.Plugins
{
    /// <summary>
    /// A local device a plugin can use, such as a microphone or a camera.
    /// </summary>
    public class PluginDevice
    {
        public PluginDevice(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; }

        public string Name { get; }
    }
}
