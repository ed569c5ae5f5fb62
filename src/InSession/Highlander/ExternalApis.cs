/*
 * Exposes kernel32 functions that load a native library, look up an exported function by name,
 * free the library and read the last Win32 error code.
 */
using System.Runtime.InteropServices;

namespace WorkSpacesClient.Windows.InSession.Highlander
{
    public static class ExternalApis
    {
        [DllImport("kernel32.dll")]
        public static extern System.IntPtr LoadLibrary(string dllToLoad);

        [DllImport("kernel32.dll")]
        public static extern System.IntPtr GetProcAddress(System.IntPtr hModule, string procedureName);

        [DllImport("kernel32.dll")]
        public static extern bool FreeLibrary(System.IntPtr hModule);

        [DllImport("kernel32.dll")]
        public static extern uint GetLastError();
    }
}
