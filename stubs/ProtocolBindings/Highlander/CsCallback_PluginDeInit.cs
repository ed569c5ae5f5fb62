// Stand-in for the channel-plugin binding's CsCallback_PluginDeInit (global namespace, as in the binding):
// a plugin's deinit export.
using System;
using System.Runtime.InteropServices;

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void CsCallback_PluginDeInit(IntPtr thunk);
