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
        private readonly TaskCompletionSource<bool> _listening = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

        protected NamedPipeThriftServer(string pipeName, ITAsyncProcessor processor)
        {
            _pipeName = pipeName;
            var transport = new TNamedPipeServerTransport(pipeName, new TConfiguration(), NamedPipeServerFlags.OnlyLocalClients, 1);
            _server = new TSimpleAsyncServer(new TSingletonProcessorFactory(processor), transport,
                new TBufferedTransport.Factory(), new TBufferedTransport.Factory(),
                new TBinaryProtocol.Factory(), new TBinaryProtocol.Factory(), NullLogger.Instance);
            _server.SetEventHandler(new ListeningSignal(_listening));
        }

        /// <summary>
        /// Returns once the pipe is open for clients; throws if it cannot be opened.
        /// </summary>
        public async Task Start()
        {
            var serving = Task.Run(() => _server.ServeAsync(_stop.Token));
            _ = serving.ContinueWith(t => Log.Error($"Pipe server {_pipeName} failed", t.Exception), TaskContinuationOptions.OnlyOnFaulted);
            await await Task.WhenAny(_listening.Task, serving).ConfigureAwait(false);
        }

        public void Stop()
        {
            _stop.Cancel();
            _server.Stop();
        }

        private class ListeningSignal : ITServerEventHandler
        {
            private readonly TaskCompletionSource<bool> _listening;

            public ListeningSignal(TaskCompletionSource<bool> listening)
            {
                _listening = listening;
            }

            public Task PreServeAsync(CancellationToken cancellationToken)
            {
                _listening.TrySetResult(true);
                return Task.CompletedTask;
            }

            public Task<object> CreateContextAsync(TProtocol input, TProtocol output, CancellationToken cancellationToken) => Task.FromResult<object>(null);

            public Task DeleteContextAsync(object serverContext, TProtocol input, TProtocol output, CancellationToken cancellationToken) => Task.CompletedTask;

            public Task ProcessContextAsync(object serverContext, TTransport transport, CancellationToken cancellationToken) => Task.CompletedTask;
        }
    }
}
