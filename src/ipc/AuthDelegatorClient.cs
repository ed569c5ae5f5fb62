/*
 * Talks to the main process over two channels: a Thrift client on the named pipe from the startup
 * config, and the inherited anonymous pipe, which is used only to write the credential.
 * ConnectAsync opens the Thrift client lazily and keeps it for every later call until Disconnect,
 * so whichever public call comes first opens the connection. Config is read on use and throws when
 * the startup config is not an AuthProcessConfig, so in a process started any other way each call
 * fails before it connects.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Transport.Client;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.UseCases.CommonGateways;
using WorkSpacesClient.Common.UseCases.StartupUseCase;
using WorkSpacesClient.Windows.ipc.model;

namespace WorkSpacesClient.Windows.ipc
{
    /// <summary>
    /// The sign-in helper process's end of the hand-off: the pipe name and the anonymous pipe's
    /// handle come from its command line. It connects on its first call, not when it is built.
    /// </summary>
    public class AuthDelegatorClient
    {
        private readonly CliGateway _cliGateway;
        private AuthDelegator.Client _client;

        public AuthDelegatorClient(CliGateway cliGateway)
        {
            _cliGateway = cliGateway;
        }

        public async Task<AppConfig> ReceiveAppConfigAsync()
        {
            var client = await ConnectAsync().ConfigureAwait(false);
            return await client.ReceiveAppConfigAsync().ConfigureAwait(false);
        }

        public async Task SendUiReadyMessageAsync()
        {
            var client = await ConnectAsync().ConfigureAwait(false);
            await client.SendUiReadyMessageAsync().ConfigureAwait(false);
        }

        public async Task<string> ReceiveEncryptionKeyAsync()
        {
            var client = await ConnectAsync().ConfigureAwait(false);
            return await client.ReceiveEncryptionKeyAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// The credential goes as one JSON line on the anonymous pipe; the config that follows
        /// marks the sign-in complete.
        /// </summary>
        public async Task SendCredentialsAsync(SecuredCredential credential, AppConfig appConfig)
        {
            // Both usings end before the config is sent. Disposing the writer flushes the JSON
            // line and closes this end of the anonymous pipe, so the credential is fully written
            // before the completion message goes out.
            using (var pipe = new AnonymousPipeClientStream(PipeDirection.Out, Config.PipeHandle))
            using (var writer = new StreamWriter(pipe))
            {
                await writer.WriteLineAsync(JsonConvert.SerializeObject(credential)).ConfigureAwait(false);
            }

            // This sets the flag on the caller's own object, so it stays set after this method
            // returns.
            appConfig.IsAuthCompletion = true;
            await SendAppConfigAsync(appConfig).ConfigureAwait(false);
        }

        public async Task SendAppConfigAsync(AppConfig appConfig)
        {
            var client = await ConnectAsync().ConfigureAwait(false);
            await client.SendAppConfigAsync(appConfig).ConfigureAwait(false);
        }

        /// <summary>
        /// This drops the cached client so the next call opens a fresh connection. When nothing is
        /// connected, it only leaves _client null.
        /// </summary>
        public void Disconnect()
        {
            _client?.Dispose();
            _client = null;
        }

        private AuthProcessConfig Config => _cliGateway.StartUpConfig as AuthProcessConfig
            ?? throw new InvalidOperationException("This process was not started as the sign-in helper");

        /// <summary>
        /// The client is cached only after OpenTransportAsync succeeds, so a failed open leaves
        /// _client null and the next call tries again.
        /// </summary>
        private async Task<AuthDelegator.Client> ConnectAsync()
        {
            if (_client == null)
            {
                // No timeout argument is passed here, unlike SSOAuthenticationClient, which passes
                // 2000 ms.
                var transport = new TBufferedTransport(new TNamedPipeTransport(Config.PipeName, new TConfiguration()));
                var client = new AuthDelegator.Client(new TBinaryProtocol(transport));
                await client.OpenTransportAsync().ConfigureAwait(false);
                _client = client;
            }

            return _client;
        }
    }
}
