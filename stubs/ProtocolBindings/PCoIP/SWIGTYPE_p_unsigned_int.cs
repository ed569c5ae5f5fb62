// Stand-in for the PCoIP client SDK binding's SWIGTYPE_p_unsigned_int: a pointer to a native unsigned int (getCPtr is public here).
using System;
using System.Runtime.InteropServices;

namespace WorkSpacesClient.Binding.Windows.PCoIP
{
    public class SWIGTYPE_p_unsigned_int
    {
        internal IntPtr CPtr;

        internal SWIGTYPE_p_unsigned_int(IntPtr cPtr)
        {
            CPtr = cPtr;
        }

        public static HandleRef getCPtr(SWIGTYPE_p_unsigned_int obj)
        {
            return new HandleRef(obj, obj == null ? IntPtr.Zero : obj.CPtr);
        }
    }
}
