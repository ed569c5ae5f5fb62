// Stand-in for the PCoIP client SDK binding's module class (the native client stack behind it is
// not served either). It behaves as a stack that reaches no host: it accepts every call, ends each
// connection attempt through the connection-state callback, draws nothing, sends no input and has
// no session statistics. Its events go to the protocol log file that tera_event_init_defaults_ext
// names.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using WorkSpacesClient.Binding.Windows.PCoIP;

namespace WorkspacesClient.Binding.Windows
{
    public static class PcoipCoreWrapper
    {
        // Event levels, compared with the filter mode (a higher mode drops more).
        private const int Verbose = 0;
        private const int Info = 2;

        private static readonly object Sync = new object();
        private static bool _initialized;
        private static CsCallback_pcoip_client_connection_state_callback _connectionStateCallback;
        private static IntPtr _connectionStateUserArg;
        private static string _logFile;
        private static string _sessionLogId;
        private static int _filterMode;

        public static void pcoip_client_init(PcoipClientInitData init_data)
        {
            lock (Sync)
            {
                _initialized = true;
            }

            Event(Info, $"client initialised, feature flags {init_data.feature_flags}");
        }

        public static void pcoip_client_connection_state_callback_register(CsCallback_pcoip_client_connection_state_callback callback, IntPtr user_arg)
        {
            lock (Sync)
            {
                _connectionStateCallback = callback;
                _connectionStateUserArg = user_arg;
            }

            Event(Info, "connection-state callback registered");
        }

        // With no session, no display layout, keyboard state or cursor is ever reported, so these
        // callbacks are not kept.
        public static void pcoip_client_display_topology_callback_register(CsCallback_pcoip_client_display_topology_callback2 callback, IntPtr user_arg)
        {
            Event(Info, "display-layout callback registered");
        }

        public static void pcoip_client_keyboard_state_callback_register(CsCallback_pcoip_client_keyboard_state_callback callback, IntPtr user_arg)
        {
            Event(Info, "keyboard-state callback registered");
        }

        public static void pcoip_client_cursor_callback_register(CsCallback_pcoip_client_cursor_callback callback, IntPtr user_arg)
        {
            Event(Info, "cursor callback registered");
        }

        /// <summary>
        /// The attempt reaches no host: the stack reports, on its own thread as the native one does,
        /// that it went back to idle, the host address not found when the target has none and the
        /// connection refused otherwise. Before pcoip_client_init the call is refused.
        /// </summary>
        public static void pcoip_client_connect(sPCOIP_CLIENT_TARGET target, sPCOIP_CLIENT_ALT_TARGETS alt_targets, sPCOIP_CLIENT_GATEWAY_TICKET gateway_ticket, int option)
        {
            CsCallback_pcoip_client_connection_state_callback callback;
            IntPtr userArg;
            lock (Sync)
            {
                if (!_initialized)
                {
                    Event(Info, "connect refused: client not initialised");
                    return;
                }

                callback = _connectionStateCallback;
                userArg = _connectionStateUserArg;
            }

            var cause = string.IsNullOrEmpty(target.ip_addr)
                ? ePCOIP_DISCONNECT_CAUSE.eDCNetworkHostAddressNotFound
                : ePCOIP_DISCONNECT_CAUSE.eDCNetworkConnectionRefused;
            Event(Info, $"connect to {target.ip_addr}:{target.port} ended: {cause}");
            Task.Run(() => callback?.Invoke(PCoIPClientConnectState.PCOIP_CONNECT_WAITING_FOR_IDLE, cause, default(PCoIPAuth), userArg));
        }

        public static void pcoip_client_display_topology_request(uint num_displays, NativeTopologyArray topology, uint primary_index, PCoIPClientDesktopMode mode)
        {
            Event(Info, $"layout of {num_displays} displays ({mode}) not sent: no session");
        }

        public static void pcoip_client_disconnect()
        {
            Event(Info, "disconnect: no session is open");
        }

        /// <summary>
        /// Leaves the stack as before pcoip_client_init, without its callbacks.
        /// </summary>
        public static void pcoip_client_exit()
        {
            lock (Sync)
            {
                _initialized = false;
                _connectionStateCallback = null;
            }

            Event(Info, "client exited");
        }

        public static void pcoip_client_keyboard_key_send(uint code, byte event_kind)
        {
            Event(Verbose, $"key {code} ({(pcoip_keyboard_event_enum)event_kind}) not sent: no session");
        }

        public static void pcoip_client_mouse_send_absolute(int x, int y, int wheel, uint buttons)
        {
            Event(Verbose, $"mouse {x},{y} wheel {wheel} buttons {buttons} not sent: no session");
        }

        public static void pcoip_client_display_buffer_clear(int display_index)
        {
            Event(Info, $"display {display_index} buffer cleared");
        }

        public static void pcoip_client_display_buffer_set(int display_index, IntPtr buffer, int width, int height, NativeRotation rotation,
            CsCallback_pcoip_client_display_buffer_set callback, IntPtr user_arg)
        {
            Event(Info, $"display {display_index} buffer {width}x{height} set; nothing is drawn: no session");
        }

        /// <summary>
        /// Names the log file (folder/file_name.log) and creates its folder. The meaning of the
        /// other arguments is not known from the program; the stand-in does not use them.
        /// </summary>
        public static void tera_event_init_defaults_ext(string file_name, string folder, string reserved,
            bool option1, bool option2, bool option3, bool option4, bool option5, int count, bool option6)
        {
            Directory.CreateDirectory(folder);
            lock (Sync)
            {
                _logFile = Path.Combine(folder, file_name + ".log");
            }
        }

        public static void tera_event_set_filter_mode(int mode)
        {
            lock (Sync)
            {
                _filterMode = mode;
            }
        }

        public static void tera_event_set_session_log_id(string session_id)
        {
            lock (Sync)
            {
                _sessionLogId = session_id;
            }
        }

        public static SWIGTYPE_p_unsigned_int new_unsigned_intp()
        {
            var pointer = Marshal.AllocHGlobal(sizeof(uint));
            Marshal.WriteInt32(pointer, 0);
            return new SWIGTYPE_p_unsigned_int(pointer);
        }

        public static void delete_unsigned_intp(SWIGTYPE_p_unsigned_int value)
        {
            Marshal.FreeHGlobal(value.CPtr);
            value.CPtr = IntPtr.Zero;
        }

        /// <summary>
        /// Returns 0 (not available): with no session there are no statistics.
        /// </summary>
        public static int pcoip_client_session_stats_get(PCoIPClientStatU32DataEnum stat, SWIGTYPE_p_unsigned_int value)
        {
            Event(Verbose, $"statistic {stat} not available: no session");
            return 0;
        }

        private static void Event(int level, string message)
        {
            lock (Sync)
            {
                if (_logFile == null || level < _filterMode)
                {
                    return;
                }

                try
                {
                    File.AppendAllText(_logFile, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{_sessionLogId}] {message}{Environment.NewLine}");
                }
                catch (Exception)
                {
                    // A line that cannot be written is lost, never thrown at the caller.
                }
            }
        }
    }
}
