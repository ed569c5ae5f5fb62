// Stand-in for the channel-plugin binding's Plugin (global namespace, as the binding declares it):
// a plugin's channel id and name.
using System;

public class Plugin : IDisposable
{
    public int channel_id { get; set; }

    public string channel_name { get; set; }

    public void Dispose()
    {
        // The stand-in's record holds no native memory to free.
    }
}
