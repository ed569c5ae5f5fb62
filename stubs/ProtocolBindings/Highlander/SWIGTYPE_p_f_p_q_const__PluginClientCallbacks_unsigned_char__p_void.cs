// Stand-in for the channel-plugin binding's SWIGTYPE_p_f_p_q_const__PluginClientCallbacks_unsigned_char__p_void (global namespace, as the binding
// declares it): a pointer to a plugin's init function. Its constructor is public here.
using System;

public class SWIGTYPE_p_f_p_q_const__PluginClientCallbacks_unsigned_char__p_void
{
    internal readonly IntPtr CPtr;

    public SWIGTYPE_p_f_p_q_const__PluginClientCallbacks_unsigned_char__p_void(IntPtr cPtr, bool futureUse)
    {
        CPtr = cPtr;
    }
}
