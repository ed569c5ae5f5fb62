// Stand-in for the session functions of the channel-plugin binding's streaming client (the core
// the plugins register with), which no registry serves. It behaves as a client that reaches no
// host: each connection attempt ends, on the client's own thread, through the state callback
// (cause: host not found when no host is given, refused otherwise); so no policy, frame, lock-key
// report (bits: 1 Caps, 2 Num, 4 Scroll, 8 Kana) or statistic ever comes, and what the program
// sends (keys, pointer, layout as x, y, width, height per display, display buffers) is dropped.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

public delegate void CsCallback_session_state(int state, int cause, IntPtr user_arg);

public delegate void CsCallback_session_keyboard_locks(uint locks, IntPtr user_arg);

public delegate void CsCallback_session_frame(int display, int x, int y, int width, int height, IntPtr user_arg);

public static class HighlanderClientWrapper
{
    public const int SESSION_CONNECTED = 1, SESSION_RECONNECTING = 2, SESSION_DISCONNECTED = 3;
    public const int CAUSE_HOST_NOT_FOUND = 1, CAUSE_CONNECTION_REFUSED = 2, CAUSE_CONNECTION_LOST = 3, CAUSE_HOST_CLOSED = 4;
    public const int STAT_SSIG_COMPLETED = 0, STAT_STREAMING = 1, STAT_ROUND_TRIP_TIME = 2;

    public static void session_connect(string host, int port, string session_id, string auth_token,
        CsCallback_session_state state_callback, CsCallback_session_keyboard_locks locks_callback, IntPtr user_arg)
    {
        var cause = string.IsNullOrEmpty(host) ? CAUSE_HOST_NOT_FOUND : CAUSE_CONNECTION_REFUSED;
        Task.Run(() => state_callback?.Invoke(SESSION_DISCONNECTED, cause, user_arg));
    }

    public static void session_disconnect()
    {
    }

    public static Dictionary<string, int> session_policies_get() => new Dictionary<string, int>();

    // A zero buffer releases the display.
    public static void session_display_set(int display, IntPtr buffer, int width, int height, CsCallback_session_frame callback, IntPtr user_arg)
    {
    }

    public static void session_layout_request(int[] areas)
    {
    }

    public static void session_key_send(int virtual_key, bool is_down)
    {
    }

    public static void session_unicode_send(char character, bool is_down)
    {
    }

    public static void session_mouse_send(int x, int y, int wheel, uint buttons)
    {
    }

    public static bool session_stat_get(int stat, out uint value)
    {
        value = 0;
        return false;
    }
}
