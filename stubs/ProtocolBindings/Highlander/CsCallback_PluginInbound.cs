// Stand-in for the channel-plugin binding's CsCallback_PluginInbound (global namespace, as in the binding):
// a plugin's export that takes data arriving on its channel.
using System;
using System.Runtime.InteropServices;

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void CsCallback_PluginInbound(IntPtr thunk, IntPtr data, uint length);
