// Stand-in for CefSharp's request context: keeps the preferences (such as the proxy) set on it.
using System.Collections.Concurrent;

namespace CefSharp.Internals
{
    internal class RequestContext : IRequestContext
    {
        private readonly ConcurrentDictionary<string, object> _preferences = new ConcurrentDictionary<string, object>();

        public bool SetPreference(string name, object value, out string error)
        {
            error = null;
            _preferences[name] = value;
            return true;
        }
    }
}
