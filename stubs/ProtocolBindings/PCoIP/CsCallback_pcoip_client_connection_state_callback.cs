// Stand-in for the PCoIP client SDK binding's CsCallback_pcoip_client_connection_state_callback: the callback told each connection state.
using System;

namespace WorkSpacesClient.Binding.Windows.PCoIP
{
    public delegate void CsCallback_pcoip_client_connection_state_callback(PCoIPClientConnectState state, ePCOIP_DISCONNECT_CAUSE cause, PCoIPAuth authState, IntPtr user_arg);
}
