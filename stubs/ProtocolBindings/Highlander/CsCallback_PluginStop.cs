// Stand-in for the channel-plugin binding's CsCallback_PluginStop (global namespace, as in the binding):
// a plugin's stop export.
using System;
using System.Runtime.InteropServices;

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void CsCallback_PluginStop(IntPtr thunk);
