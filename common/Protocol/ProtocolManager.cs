using System;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Protocol.ProtocolAdapter;

namespace WorkSpacesClient.Common.Protocol
{
    /// <summary>
    /// Holds the protocol adapter of the current session. The session factory sets it before the
    /// window manager builds the windows; the window manager then starts the connection through
    /// Connect and releases the adapter when the session has been torn down.
    /// </summary>
    public class ProtocolManager
    {
        private ISetupProtocolAdapter _setupAdapter;

        public IProtocolAdapter Protocol { get; private set; }

        /// <summary>
        /// Null while no session is set up.
        /// </summary>
        public IProtocolSettingsAdapter SettingsAdapter { get; private set; }

        public ITopologyUpdateProtocolAdapter TopologyAdapter { get; private set; }

        public void SetProtocol<TAdapter>(TAdapter adapter)
            where TAdapter : IProtocolAdapter, IProtocolSettingsAdapter, ISetupProtocolAdapter, ITopologyUpdateProtocolAdapter
        {
            Log.Info($"Protocol set to {adapter.Name}");
            Protocol = adapter;
            SettingsAdapter = adapter;
            TopologyAdapter = adapter;
            _setupAdapter = adapter;
        }

        /// <summary>
        /// Starts the adapter's connection to the desktop (its Initialize).
        /// </summary>
        public void Connect()
        {
            if (_setupAdapter == null)
            {
                throw new InvalidOperationException("No protocol is set to connect with");
            }

            Log.Info($"Connecting with {Protocol.Name}");
            _setupAdapter.Initialize();
        }

        /// <summary>
        /// Forgets the adapter: adapters serve one connection only.
        /// </summary>
        public void ClearProtocol()
        {
            Protocol = null;
            SettingsAdapter = null;
            TopologyAdapter = null;
            _setupAdapter = null;
        }
    }
}
