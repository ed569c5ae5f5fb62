namespace WorkSpacesClient.Common.Protocol.ProtocolAdapter
{
    public interface ISetupProtocolAdapter
    {
        /// <summary>
        /// Starts the protocol and connects to the desktop of the resource the adapter was given.
        /// </summary>
        void Initialize();
    }
}
