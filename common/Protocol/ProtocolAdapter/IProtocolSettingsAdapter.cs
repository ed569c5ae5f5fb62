namespace WorkSpacesClient.Common.Protocol.ProtocolAdapter
{
    public interface IProtocolSettingsAdapter
    {
        /// <summary>
        /// The most displays (session windows) the protocol streams at once.
        /// </summary>
        int MaxNumberOfScreens { get; }
    }
}
