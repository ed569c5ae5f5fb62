// Stand-in for the channel-plugin binding's module class HighlanderWrapper (global namespace, as the
// binding declares it). It keeps which plugin is registered on which channel, on the data channels
// and on the control channel. The native core that would call a plugin's init once a session opens
// is not served, so no plugin is ever started through it.
using System.Collections.Generic;

public static class HighlanderWrapper
{
    private static readonly Dictionary<int, Plugin> Channels = new Dictionary<int, Plugin>();
    private static readonly Dictionary<int, Plugin> ControlChannels = new Dictionary<int, Plugin>();

    public static void plugin_register(Plugin plugin, SWIGTYPE_p_f_p_q_const__PluginClientCallbacks_unsigned_char__p_void init,
        SWIGTYPE_p_f_p_void_p_q_const__unsigned_char_unsigned_int__void inbound)
    {
        lock (Channels)
        {
            Channels[plugin.channel_id] = plugin;
        }
    }

    public static void control_plugin_register(Plugin plugin, SWIGTYPE_p_f_p_q_const__PluginClientCallbacks_unsigned_char__p_void init,
        SWIGTYPE_p_f_p_void_p_q_const__unsigned_char_unsigned_int__void inbound)
    {
        lock (Channels)
        {
            ControlChannels[plugin.channel_id] = plugin;
        }
    }

    public static void plugin_deregister(int channel_id)
    {
        lock (Channels)
        {
            Channels.Remove(channel_id);
        }
    }

    public static void control_plugin_deregister(Plugin plugin)
    {
        lock (Channels)
        {
            ControlChannels.Remove(plugin.channel_id);
        }
    }
}
