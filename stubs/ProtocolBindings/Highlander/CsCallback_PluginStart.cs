// Stand-in for the channel-plugin binding's CsCallback_PluginStart (global namespace, as in the binding):
// a plugin's start export.
using System;
using System.Runtime.InteropServices;

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate bool CsCallback_PluginStart(IntPtr thunk);
