// Stand-in for the PCoIP client SDK binding's CsCallback_pcoip_client_keyboard_state_callback: the callback told the host's keyboard state.
using System;

namespace WorkSpacesClient.Binding.Windows.PCoIP
{
    public delegate void CsCallback_pcoip_client_keyboard_state_callback(IntPtr kbd_state, IntPtr user_arg);
}
