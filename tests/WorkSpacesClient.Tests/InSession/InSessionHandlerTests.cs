/*
 * Tests two in-session helpers. TopologyChangedHandler sends the screen layout to the adapter only
 * when the layout changed or a send is forced. InSessionMetricTracker polls an
 * ISessionMetricsAdapter on a timer and writes each metric to the log.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.InSession;
using WorkSpacesClient.Common.Protocol;
using WorkSpacesClient.Common.Protocol.ProtocolAdapter;
using Xunit;

namespace WorkSpacesClient.Tests.InSession
{
    public class InSessionHandlerTests
    {
        [Fact]
        public void TopologyIsResentOnlyWhenTheLayoutChangesOrWhenForced()
        {
            var session = new WindowManagerTests.Session(true, 4, null, WindowManagerTests.Primary);
            var handler = new TopologyChangedHandler(session.Manager, session.Adapter);

            // The first call sends the one-screen layout. The repeated unforced call after it
            // sends nothing, and the forced call sends the same layout again, which gives the two
            // leading 1s. Both two-screen sends come after Left is added.
            handler.TopologyChanged(false);
            handler.TopologyChanged(false);
            handler.TopologyChanged(true);
            session.Manager.Screens.Add(WindowManagerTests.Left);
            session.Manager.ScreensChanged();
            handler.TopologyChanged(false);
            session.Manager.CloseInSession(DisconnectReason.DCHostClosed, "closed");
            handler.TopologyChanged(true);

            Assert.Equal(new[] { 1, 1, 2, 2 }, session.Adapter.Requested.Select(t => t.Count));
        }

        [Fact]
        public void TheMetricTrackerEmitsWhatTheAdapterReports()
        {
            // Log.LogFile is process-wide, so it is pointed at a fresh file and restored in the
            // finally block.
            var logFile = Log.LogFile;
            Log.LogFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "client.log");
            try
            {
                var adapter = new MetricsAdapter();
                var tracker = new InSessionMetricTracker(TimeSpan.FromMilliseconds(5));
                tracker.SetAdapter(adapter);
                tracker.Start();
                // Polls at least three times, so the round-trip values 20 and 60 have both been
                // read. After ten seconds the wait gives up, and the assertion below then fails.
                SpinWait.SpinUntil(() => adapter.Polls >= 3, TimeSpan.FromSeconds(10));
                tracker.Stop();

                // Keeps only the text after the last "] ", dropping the log line's bracketed
                // prefix.
                var metrics = File.ReadAllLines(Log.LogFile).Where(l => l.Contains("Metric")).Select(l => l.Split("] ").Last()).ToList();
                // One line per metric, although each was polled several times. The average 40 is
                // (20 + 60) / 2, so the zero readings are not counted as samples.
                Assert.Equal(new[] { "InSession SessionStreamingLatency=450", "InSession SessionSsigLatency=120",
                    "InSession SessionRoundTripTimeAverage=40", "InSession SessionRoundTripTimeMaximum=60" }, metrics);
            }
            finally
            {
                Log.LogFile = logFile;
            }
        }

        private class MetricsAdapter : ISessionMetricsAdapter
        {
            public int Polls;

            // Streaming is known at once, signalling from the second poll; round trips 20 and 60.
            public bool IsStreaming(out long latency) => (latency = 450) > 0;
            public bool IsSsigCompleted(out long latency) => (latency = Polls > 0 ? 120 : 0) > 0;
            /// <summary>
            /// Interlocked.Increment returns the new count, so polls read 0, 20, 60, then 0.
            /// Math.Min pins every later poll to the last slot, which is 0.
            /// </summary>
            public long RoundTripTimeLatency() => new long[] { 0, 20, 60, 0 }[Math.Min(Interlocked.Increment(ref Polls), 4) - 1];
        }
    }
}
