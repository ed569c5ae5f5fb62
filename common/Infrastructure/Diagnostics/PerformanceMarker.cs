using System;
using System.Diagnostics;

namespace WorkSpacesClient.Common.Infrastructure.Diagnostics
{
    /// <summary>
    /// Logs how long the block it wraps took: <c>using (new PerformanceMarker("name")) { ... }</c>.
    /// </summary>
    public class PerformanceMarker : IDisposable
    {
        private readonly string _name;
        private readonly Stopwatch _stopwatch = Stopwatch.StartNew();

        public PerformanceMarker(string name)
        {
            _name = name;
            Log.Debug($"{_name} started");
        }

        public void Dispose()
        {
            _stopwatch.Stop();
            Log.Info($"{_name} took {_stopwatch.ElapsedMilliseconds} ms");
        }
    }
}
