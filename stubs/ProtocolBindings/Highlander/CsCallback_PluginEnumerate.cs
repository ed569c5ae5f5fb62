// Stand-in for the channel-plugin binding's CsCallback_PluginEnumerate (global namespace, as in the binding):
// a plugin's export that reads one property of one of its devices (a null buffer asks for the size).
using System;
using System.Runtime.InteropServices;
using System.Text;

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate bool CsCallback_PluginEnumerate(IntPtr thunk, int property, int index, StringBuilder buffer, out int requiredSize);
