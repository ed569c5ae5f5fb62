// Stand-in for the PCoIP client SDK binding's CsCallback_pcoip_client_cursor_callback: the callback told cursor changes.
using System;

namespace WorkSpacesClient.Binding.Windows.PCoIP
{
    public delegate void CsCallback_pcoip_client_cursor_callback(PCoIPClientCursorUpdate update_event, IntPtr data, IntPtr user_arg);
}
