using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using WorkSpacesClient.Common.Protocol.ProtocolAdapter;
using WorkSpacesClient.Common.Services.Metrics;

namespace WorkSpacesClient.Common.InSession
{
    /// <summary>
    /// Polls the adapter's session statistics while the session runs: the signalling and
    /// streaming latencies are emitted once, when the protocol first reports them; round-trip
    /// samples are collected and their average and maximum emitted when the session stops.
    /// </summary>
    public class InSessionMetricTracker : IInSessionMetricTracker
    {
        private readonly TimeSpan _pollInterval;
        private readonly object _lock = new object();
        private readonly List<long> _roundTripTimes = new List<long>();
        private ISessionMetricsAdapter _adapter;
        private Timer _timer;
        private bool _ssigEmitted;
        private bool _streamingEmitted;

        public InSessionMetricTracker() : this(TimeSpan.FromSeconds(10))
        {
        }

        public InSessionMetricTracker(TimeSpan pollInterval)
        {
            _pollInterval = pollInterval;
        }

        public void SetAdapter(ISessionMetricsAdapter adapter)
        {
            _adapter = adapter;
        }

        public void Start()
        {
            lock (_lock)
            {
                _timer?.Dispose();
                _timer = new Timer(_ => Poll(), null, _pollInterval, _pollInterval);
            }
        }

        /// <summary>
        /// Takes a last sample and emits the round-trip figures of the session.
        /// </summary>
        public void Stop()
        {
            lock (_lock)
            {
                if (_timer == null)
                {
                    return;
                }

                _timer.Dispose();
                _timer = null;
            }

            Poll();

            lock (_lock)
            {
                if (_roundTripTimes.Count > 0)
                {
                    Metric.Emit(Operation.InSession, MetricName.SessionRoundTripTimeAverage, (int)_roundTripTimes.Average());
                    Metric.Emit(Operation.InSession, MetricName.SessionRoundTripTimeMaximum, (int)_roundTripTimes.Max());
                    _roundTripTimes.Clear();
                }
            }
        }

        private void Poll()
        {
            lock (_lock)
            {
                if (_adapter == null)
                {
                    return;
                }

                if (!_ssigEmitted && _adapter.IsSsigCompleted(out var ssigLatency))
                {
                    Metric.Emit(Operation.InSession, MetricName.SessionSsigLatency, (int)ssigLatency);
                    _ssigEmitted = true;
                }

                if (!_streamingEmitted && _adapter.IsStreaming(out var streamingLatency))
                {
                    Metric.Emit(Operation.InSession, MetricName.SessionStreamingLatency, (int)streamingLatency);
                    _streamingEmitted = true;
                }

                // 0 means the protocol had no figure to give.
                var roundTripTime = _adapter.RoundTripTimeLatency();
                if (roundTripTime > 0)
                {
                    _roundTripTimes.Add(roundTripTime);
                }
            }
        }
    }
}
