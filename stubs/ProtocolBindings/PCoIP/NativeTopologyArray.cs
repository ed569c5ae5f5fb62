// Stand-in for the PCoIP client SDK binding's display-layout array: native memory for a number of
// display records of five 32-bit integers each (x, y, width, height, rotation), the layout the
// display-layout callback reports too.
using System;
using System.Runtime.InteropServices;

namespace WorkSpacesClient.Binding.Windows.PCoIP
{
    public class NativeTopologyArray
    {
        public const int RecordSize = 20;

        public NativeTopologyArray(int count)
        {
            Pointer = Marshal.AllocHGlobal(Math.Max(count, 1) * RecordSize);
        }

        ~NativeTopologyArray()
        {
            Marshal.FreeHGlobal(Pointer);
        }

        public IntPtr Pointer { get; }
    }
}
