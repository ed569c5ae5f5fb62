using System;
using System.Threading.Tasks;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Transport.Client;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Windows.ipc.model;

namespace WorkSpacesClient.Windows.ipc
{
    /// <summary>
    /// The single sign-on callback's end: hands the browser's result to the running client, whose
    /// sign-in page serves the pipe named after the sign-in's state.
    /// </summary>
    public static class SSOAuthenticationClient
    {
        private const int ConnectTimeoutMs = 2000;

        /// <summary>
        /// Ends cleanly either way: a result that no sign-in waits for is dropped.
        /// </summary>
        public static async Task SendAsync(string state, string code)
        {
            try
            {
                var transport = new TBufferedTransport(new TNamedPipeTransport(state, new TConfiguration(), ConnectTimeoutMs));
                using (var client = new SSOAuthenticationService.Client(new TBinaryProtocol(transport)))
                {
                    await client.OpenTransportAsync().ConfigureAwait(false);
                    var answer = await client.SendAuthenticationDetailsAsync(new SSOAuthenticationDetails { AuthState = state, AuthCode = code }).ConfigureAwait(false);
                    Log.Info($"The single sign-on result was handed over: {answer}");
                }
            }
            catch (Exception ex)
            {
                Log.Warning($"The single sign-on result could not be handed over: {ex.Message}");
            }
        }
    }
}
