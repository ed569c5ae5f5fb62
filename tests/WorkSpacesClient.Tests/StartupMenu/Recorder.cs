using System.Collections.Generic;
using System.Reflection;

namespace WorkSpacesClient.Tests.StartupMenu
{
    /// <summary>
    /// A recording implementation of any interface: logs each call by member name and answers
    /// property reads from Returns.
    /// </summary>
    public class Recorder : DispatchProxy
    {
        public List<string> Calls { get; } = new List<string>();

        public List<object[]> Args { get; } = new List<object[]>();

        public Dictionary<string, object> Returns { get; } = new Dictionary<string, object>();

        public static (T Fake, Recorder Log) Of<T>() where T : class
        {
            var fake = Create<T, Recorder>();
            return (fake, (Recorder)(object)fake);
        }

        protected override object Invoke(MethodInfo method, object[] args)
        {
            Calls.Add(method.Name);
            Args.Add(args);
            return Returns.TryGetValue(method.Name, out var value) ? value : null;
        }
    }
}
