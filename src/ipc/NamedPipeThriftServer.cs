/*
 * Wraps TSimpleAsyncServer on a named pipe that accepts only local clients, and tracks the
 * server's state through an event handler. PreServeAsync completes _listening so that Start can
 * return. CreateContextAsync and DeleteContextAsync count the connected clients under
 * _clientsLock. Stop and the last client's disconnect work together through _stopRequested, so
 * whichever of them comes later is the one that cancels and stops the server. Subclasses supply
 * only the pipe name and the generated processor.
 */
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging.Abstractions;
using Thrift;
using Thrift.Processor;
using Thrift.Protocol;
using Thrift.Server;
using Thrift.Transport;
using Thrift.Transport.Server;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;

namespace WorkSpacesClient.Windows.ipc
{
    /// <summary>
    /// A Thrift service on a local named pipe (buffered transport, binary protocol), served in
    /// the background, one client at a time.
    /// </summary>
    public abstract class NamedPipeThriftServer
    {
        private readonly string _pipeName;
        private readonly TSimpleAsyncServer _server;
        private readonly CancellationTokenSource _stop = new CancellationTokenSource();
        /// <summary>
        /// RunContinuationsAsynchronously keeps Start's continuation from running inline on the
        /// serving thread inside PreServeAsync.
        /// </summary>
        private readonly TaskCompletionSource<bool> _listening = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        private readonly object _clientsLock = new object();
        /// <summary>
        /// This counts the clients connected right now. It is read and written only under
        /// _clientsLock.
        /// </summary>
        private int _clients;
        /// <summary>
        /// Stop sets this flag. Once it is set, the disconnect that brings _clients to zero
        /// finishes the stop.
        /// </summary>
        private bool _stopRequested;

        protected NamedPipeThriftServer(string pipeName, ITAsyncProcessor processor)
        {
            _pipeName = pipeName;
            var transport = new TNamedPipeServerTransport(pipeName, new TConfiguration(), NamedPipeServerFlags.OnlyLocalClients, 1);
            _server = new TSimpleAsyncServer(new TSingletonProcessorFactory(processor), transport,
                new TBufferedTransport.Factory(), new TBufferedTransport.Factory(),
                new TBinaryProtocol.Factory(), new TBinaryProtocol.Factory(), NullLogger.Instance);
            // This handler is how the class learns that the server is listening and when clients
            // connect and leave.
            _server.SetEventHandler(new ListeningSignal(this));
        }

        /// <summary>
        /// Returns once the pipe is open for clients; throws if it cannot be opened.
        /// </summary>
        public async Task Start()
        {
            // ServeAsync runs on the thread pool, so Start never waits for the serve loop itself.
            var serving = Task.Run(() => _server.ServeAsync(_stop.Token));
            // This logs a fault of the serve loop at any time, including after Start has returned,
            // when nothing awaits serving any more.
            _ = serving.ContinueWith(t => Log.Error($"Pipe server {_pipeName} failed", t.Exception), TaskContinuationOptions.OnlyOnFaulted);
            // The outer await yields whichever task finished first. The inner await returns
            // normally if listening began or ServeAsync ended cleanly. It rethrows if ServeAsync
            // faulted before PreServeAsync ran.
            await await Task.WhenAny(_listening.Task, serving).ConfigureAwait(false);
        }

        /// <summary>
        /// Stops at once when no client is connected, else once the last one has gone, so that a
        /// call in flight gets its answer.
        /// </summary>
        public void Stop()
        {
            // The flag is set under the lock. A client disconnecting at the same time either sees
            // the flag and stops the server itself, or is still counted here, and this call
            // returns.
            lock (_clientsLock)
            {
                _stopRequested = true;
                if (_clients > 0)
                {
                    return;
                }
            }

            // This is reached only with no client connected. DeleteContextAsync calls Stop again
            // after the last client has left.
            _stop.Cancel();
            _server.Stop();
        }

        private class ListeningSignal : ITServerEventHandler
        {
            private readonly NamedPipeThriftServer _server;

            public ListeningSignal(NamedPipeThriftServer server)
            {
                _server = server;
            }

            public Task PreServeAsync(CancellationToken cancellationToken)
            {
                // TrySetResult does nothing if the task has already completed.
                _server._listening.TrySetResult(true);
                return Task.CompletedTask;
            }

            public Task<object> CreateContextAsync(TProtocol input, TProtocol output, CancellationToken cancellationToken)
            {
                lock (_server._clientsLock)
                {
                    // One context is created per accepted connection. The null context is what
                    // DeleteContextAsync later receives.
                    _server._clients++;
                }

                return Task.FromResult<object>(null);
            }

            public Task DeleteContextAsync(object serverContext, TProtocol input, TProtocol output, CancellationToken cancellationToken)
            {
                lock (_server._clientsLock)
                {
                    // For example, with Stop already called and two clients connected, the first
                    // disconnect leaves 1 and returns. The second leaves 0 and falls through to
                    // Stop, which now finds no clients and shuts the server down.
                    if (--_server._clients > 0 || !_server._stopRequested)
                    {
                        return Task.CompletedTask;
                    }
                }

                // Stop takes the lock again, finds zero clients, and cancels.
                _server.Stop();
                return Task.CompletedTask;
            }

            /// <summary>
            /// No per-request work is needed, because counting happens per connection.
            /// </summary>
            public Task ProcessContextAsync(object serverContext, TTransport transport, CancellationToken cancellationToken) => Task.CompletedTask;
        }
    }
}
