// Stand-in for the PCoIP client SDK binding's CsCallback_pcoip_client_display_buffer_set: the callback told which part of a display buffer was drawn.
using System;

namespace WorkSpacesClient.Binding.Windows.PCoIP
{
    public delegate void CsCallback_pcoip_client_display_buffer_set(int display_id, int x, int y, int w, int h, IntPtr user_arg);
}
