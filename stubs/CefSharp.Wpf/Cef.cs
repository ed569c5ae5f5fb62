// Stand-in for CefSharp's Cef: the browser library's global entry points.
using System.Threading.Tasks;

namespace CefSharp
{
    public static class Cef
    {
        /// <summary>
        /// Runs tasks one at a time, in order, off the WPF thread, as the browser's own UI thread
        /// does. The stand-in's navigations run here too.
        /// </summary>
        public static TaskFactory UIThreadTaskFactory { get; } =
            new TaskFactory(new ConcurrentExclusiveSchedulerPair().ExclusiveScheduler);
    }
}
