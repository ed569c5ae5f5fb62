// Stand-in for the channel-plugin binding's CsCallback_PluginConfigure (global namespace, as in the binding):
// a plugin's export that sets one of its properties.
using System;
using System.Runtime.InteropServices;

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate bool CsCallback_PluginConfigure(IntPtr thunk, int property, string value);
