// Stand-in for the PCoIP client SDK binding's CsCallback_pcoip_client_display_topology_callback2: the callback told the host's display layout.
using System;

namespace WorkSpacesClient.Binding.Windows.PCoIP
{
    public delegate void CsCallback_pcoip_client_display_topology_callback2(uint num_displays, IntPtr topology, IntPtr user_arg);
}
