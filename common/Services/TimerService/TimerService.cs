/*
 * Runs one-shot actions on a System.Threading.Timer, which is also the handle that cancels them.
 */
using System;
using System.Threading;

namespace WorkSpacesClient.Common.Services.TimerService
{
    public class TimerService : ITimerService
    {
        public IDisposable RunOnce(TimeSpan delay, Action action)
        {
            var timer = new Timer(_ => action(), null, Timeout.Infinite, Timeout.Infinite);
            // The infinite period makes the callback run once, not repeatedly.
            timer.Change(delay, Timeout.InfiniteTimeSpan);
            return timer;
        }
    }
}
