using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;

namespace WorkSpacesClient.Windows.Utils
{
    // Helper class for dealing with running application windows

    public static class ApplicationHelper
    {
        /// <summary>
        /// Win32 SetWindowPos flags: keep size and position, do not activate, and show the window.
        /// </summary>
        private const int
            SWP_NOSIZE = 0x0001,
            SWP_NOMOVE = 0x0002,
            SWP_NOACTIVATE = 0x0010,
            SWP_SHOWWINDOW = 0x0040;

        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        static extern IntPtr GetForegroundWindow();

        // Return the Process ID of window that owns the given window's handle
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern int GetWindowThreadProcessId(IntPtr handle, out int processId);

        // Set the window to Top-most
        [DllImport("user32.dll")]
        public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int Y, int cx, int cy, int wFlags);

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow([In]IntPtr hWnd);

        // Check whether the current application is active or not 
        // (it includes checking whether its child dialogs or the accessible windows in system tray are active or not)
        public static bool IsApplicationActivated()
        {
            IntPtr hwnd = GetForegroundWindow();
            if (hwnd == IntPtr.Zero)
            {
                return false;
            }

            var currentProcessId = Process.GetCurrentProcess().Id;
            GetWindowThreadProcessId(hwnd, out var activeProcessId);
            if (activeProcessId != currentProcessId)
            {
                // top level window does not belong to the current process and none of its child windows belong to the current process
                // (It happens when a dialog box spawned by any dispatcher belongs to a seperate Dispather and Thread)
                return false;
            }
            return true;
        }

        delegate bool EnumThreadDelegate(IntPtr hWnd, IntPtr lParam);

        [DllImport("user32.dll")]
        static extern bool EnumThreadWindows(int dwThreadId, EnumThreadDelegate lpfn, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

        /// <summary>
        /// Collects top-level windows of every thread in the process; a handle is added once per
        /// thread that owns it.
        /// </summary>
        private static IEnumerable<IntPtr> EnumerateProcessWindowHandles(int processId)
        {
            var handles = new List<IntPtr>();
            foreach (ProcessThread thread in Process.GetProcessById(processId).Threads)
            {
                EnumThreadWindows(thread.Id, (hWnd, lParam) => { handles.Add(hWnd); return true; }, IntPtr.Zero);
            }
            return handles;
        }

        /// <summary>
        /// Returns the first window whose class name starts with the given prefix, so a short
        /// prefix can match an unrelated class. Class names are read into a 256-character buffer. A
        /// null process gives IntPtr.Zero.
        /// </summary>
        [STAThread]
        public static IntPtr FindWindowByClassName(Process process, string className)
        {
            if (process == null)
            {
                return IntPtr.Zero;
            }

            var handles = EnumerateProcessWindowHandles(process.Id);
            foreach (var handle in handles)
            {
                var wndClassNameBuilder = new StringBuilder(256);
                GetClassName(handle, wndClassNameBuilder, 256);
                Log.Verbose($"Found window handle {handle.ToInt32()} with classname {wndClassNameBuilder.ToString()}");

                if (wndClassNameBuilder.ToString().StartsWith(className))
                {
                    Log.Verbose($"Matching window found with class name [{className}]");
                    return handle;
                }
            }

            return IntPtr.Zero;
        }

        [STAThread]
        public static void SetWindowToForeground(IntPtr windowHandle)
        {
            if (windowHandle == IntPtr.Zero)
            {
                Log.Warning("Window handle is null");
                return;
            }

            Log.Verbose($"Setting window handle [{windowHandle.ToInt32()}] to foreground");
            SetForegroundWindow(windowHandle);
        }

        /// <summary>
        /// Places the first window directly above the second in Z-order without moving, resizing or
        /// activating it; either handle being zero does nothing.
        /// </summary>
        [STAThread]
        public static void SetWindowOnTopOfOther(IntPtr aboveWindowHandle, IntPtr belowWindowHandle)
        {
            if (aboveWindowHandle == IntPtr.Zero)
            {
                Log.Warning("Above window handle is null");
                return;
            }
            if (belowWindowHandle == IntPtr.Zero)
            {
                Log.Warning("Below window handle is null");
                return;
            }

            Log.Verbose($"Setting window handle [{aboveWindowHandle.ToInt32()}] on top of window handle {belowWindowHandle.ToInt32()}");
            // SetWindowPos places its first window directly behind the insert-after window.
            SetWindowPos(belowWindowHandle, aboveWindowHandle, 0, 0, 0, 0, SWP_SHOWWINDOW | SWP_NOSIZE | SWP_NOMOVE | SWP_NOACTIVATE);
        }

        /// <summary>
        /// A zero handle never counts as foreground, even when no window is in the foreground.
        /// </summary>
        [STAThread]
        public static bool IsForegroundWindow(IntPtr windowHandle)
        {
            if (windowHandle == IntPtr.Zero)
            {
                return false;
            }

            var foregroundHandle = GetForegroundWindow();

            return windowHandle == foregroundHandle;
        }
    }
}
