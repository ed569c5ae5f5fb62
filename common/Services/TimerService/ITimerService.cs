using System;

namespace WorkSpacesClient.Common.Services.TimerService
{
    /// <summary>
    /// One-shot timers for the presenters' time-outs.
    /// </summary>
    public interface ITimerService
    {
        /// <summary>
        /// Runs the action once, on a pool thread, after the delay, unless the returned handle is
        /// disposed first.
        /// </summary>
        IDisposable RunOnce(TimeSpan delay, Action action);
    }
}
