// Stand-in for the channel-plugin binding's SWIGTYPE_p_f_p_void_p_q_const__unsigned_char_unsigned_int__void (global namespace, as the binding
// declares it): a pointer to a plugin's inbound-data function. Its constructor is public here.
using System;

public class SWIGTYPE_p_f_p_void_p_q_const__unsigned_char_unsigned_int__void
{
    internal readonly IntPtr CPtr;

    public SWIGTYPE_p_f_p_void_p_q_const__unsigned_char_unsigned_int__void(IntPtr cPtr, bool futureUse)
    {
        CPtr = cPtr;
    }
}
