// Stand-in for the channel-plugin binding's CsCallback_PluginInit (global namespace, as in the binding):
// a plugin's init export, given the core's callbacks and the channel id; returns the plugin's thunk.
using System;
using System.Runtime.InteropServices;

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate IntPtr CsCallback_PluginInit(IntPtr callbacks, byte channel_id);
