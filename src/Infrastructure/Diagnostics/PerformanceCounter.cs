using System;
using System.Diagnostics;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;

namespace WorkSpacesClient.Windows.Infrastructure.Diagnostics
{
    /// <summary>
    /// Per-process CPU and private memory counters. Both counters stay null when construction
    /// fails, and the properties then return 0.
    /// </summary>
    public sealed class PerformanceCounter : IPerformanceCounter, IDisposable
    {
        public PerformanceCounter()
        {
            // Counter instances are keyed by process name, so several processes with the same name
            // can share an instance.
            var processInstance = Process.GetCurrentProcess()?.ProcessName;
            try
            {
                processCounter = new System.Diagnostics.PerformanceCounter(
                    "Process",
                    "% Processor Time",
                    processInstance,
                    true
                );
                privateByteCounter = new System.Diagnostics.PerformanceCounter(
                    "Process",
                    "Private Bytes",
                    processInstance,
                    true
                );
            }
            catch (Exception ex)
            {
                Log.Warning(
                    "Unable to construct Performance Counters for %CPU and Memory. Likely due to issue with local Performance System. To resolve, run 'lodctr /r' in a console. " +
                    ex.Message);
            }
        }

        private System.Diagnostics.PerformanceCounter processCounter;
        private System.Diagnostics.PerformanceCounter privateByteCounter;

        /// <summary>
        /// Use PerformanceCounters to count the private bytes of this process (AKA private working set)
        /// </summary>
        /// <returns>Bytes of memory being used or 0 on error</returns>
        public long PrivateByte
        {
            get
            {
                if (privateByteCounter != null)
                {
                    return (long)Math.Round(privateByteCounter.NextValue());
                }
                return 0;
            }
        }

        /// <summary>
        /// Use PerformanceCounters to get the percent cpu time spent in this process
        /// Must be called twice, over a period of time, to get a current value
        /// </summary>
        /// <returns>the % CPU used or 0 on error</returns>
        /// <seealso href="https://support.microsoft.com/en-au/help/248218/how-to-troubleshoot-excessive-cpu-usage-in-asp-net;">How to troubleshoot excessive CPU usage in ASP.NET</seealso>
        public int ProcessorTime
        {
            get
            {
                if (processCounter != null)
                {
                    // The first NextValue call returns 0, since a rate needs two samples taken
                    // some time apart.
                    return (int)Math.Round(processCounter.NextValue());
                }
                return 0;
            }
        }

        public void Dispose()
        {
            processCounter?.Dispose();
            privateByteCounter?.Dispose();
        }
    }
}
