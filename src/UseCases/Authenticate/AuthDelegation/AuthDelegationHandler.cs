/*
 * Bridges the main process and a separate authentication process over two channels. The first is
 * an AuthDelegatorServer on a named pipe, which calls back into this handler's IAsync methods; the
 * second is an inbound anonymous pipe that delivers credentials as JSON. StartServer must run
 * first: it hooks the pipe reader, then starts the named-pipe server. CurrentState is shared by
 * both channels: the credential handler sets CredentialsReceived, and SendAppConfigAsync polls for
 * that value before handing the credential to the presenter. The presenter output supplies the
 * window position, z-layer and encryption key, and it receives settings, show or hide requests and
 * the credential.
 */
using System;
using System.Diagnostics;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.Authenticate.AuthDelegation;
using WorkSpacesClient.Windows.ipc;
using WorkSpacesClient.Windows.ipc.model;
using WorkSpacesClient.Windows.Utils;
using PipeEventArgs = WorkSpacesClient.Windows.ipc.PipeEventArgs;

namespace WorkSpacesClient.Windows.UseCases.Authenticate.AuthDelegation
{
    /// <summary>
    /// Implements the IAsync callback contract, so the AuthDelegatorServer can route each remote
    /// request to one of the methods below.
    /// </summary>
    public class AuthDelegationHandler : ipc.model.AuthDelegator.IAsync
    {
        private readonly IAuthDelegationPresenterOutput _authDelegationPresenterOutput;
        private AuthDelegatorServer _authDelegationServer;
        /// <summary>
        /// Holds the last credential deserialized from the anonymous pipe. It is forwarded to the
        /// presenter only when an auth-completion config arrives while the state is
        /// CredentialsReceived.
        /// </summary>
        private SecuredCredential _securedCredential;
        /// <summary>
        /// Written by the pipe handler and by the IPC methods. PollUntilCredentialsReceived reads
        /// it to detect that credentials have arrived, and StopServer uses ServerStopped to skip a
        /// repeated shutdown.
        /// </summary>
        public AuthDelegationState CurrentState { get; set; }
        /// <summary>
        /// Created in the constructor, so it already exists when StartServer hooks it and can be
        /// disposed by StopServer or by a failed start.
        /// </summary>
        public AnonymousPipeServer ReadPipeServer { get; }

        public AuthDelegationHandler(IAuthDelegationPresenterOutput authDelegationPresenterOutput)
        {
            _authDelegationPresenterOutput = authDelegationPresenterOutput;
            ReadPipeServer = new AnonymousPipeServer(PipeDirection.In);
            CurrentState = AuthDelegationState.ServerStopped;
        }

        /// <summary>
        /// Start IPC Server
        /// </summary>
        /// <param name="pipeName">Name of the pipe</param>
        /// <param name="regCode">Registration Code to start ipc server on </param>
        public async Task StartServer(string pipeName, string regCode)
        {
            Log.Info("Starting IPC server");
            // Subscribed before StartReader, so credentials are handled from the first message
            // read.
            ReadPipeServer.OnMessageReceived += OnCredentialsReceived;
            ReadPipeServer.StartReader();
            // Passing this makes the server dispatch incoming requests to the IAsync methods of
            // this handler.
            _authDelegationServer = new AuthDelegatorServer(pipeName, this);
            try
            {
                await _authDelegationServer.Start();
            }
            catch
            {
                // The state stays ServerStopped and StopServer returns early, so the pipe reader
                // is released here.
                ReadPipeServer.Dispose();
                throw;
            }
            // State becomes ServerStarted only after Start completes.
            CurrentState = AuthDelegationState.ServerStarted;
        }

        /// <summary>
        /// Handler for Credentials received from aux process
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">Event Args</param>
        private void OnCredentialsReceived(object sender, PipeEventArgs e)
        {
            Log.Info("Received credentials");
            // Each message replaces the stored credential. The state change below is what ends the
            // wait in PollUntilCredentialsReceived.
            _securedCredential = JsonConvert.DeserializeObject<SecuredCredential>(e.Message);
            CurrentState = AuthDelegationState.CredentialsReceived;
        }

        /// <inheritdoc />
        /// <summary>
        /// Handler method for ReceiveAppConfigAsync
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns>Returns AppConfig</returns>
        public async Task<AppConfig> ReceiveAppConfigAsync(CancellationToken cancellationToken = default)
        {
            Log.Debug($"Received request to get AppConfig");

            // Position and z-layer come from the presenter and are converted into the IPC model,
            // so the reply carries where and how the main window currently sits.
            Point windowPosition = await _authDelegationPresenterOutput.GetWindowPosition();
            ipc.model.WindowZLayerState zLayerState =
                (await _authDelegationPresenterOutput.GetWindowZLayerState()).TranslateWindowZLayerStateToModel();
            AppConfig appConfig = new AppConfig
            {
                Left = windowPosition.X,
                Top = windowPosition.Y,
                State = zLayerState
            };
            // Set only after both presenter calls return, so a failure in either leaves the state
            // unchanged.
            CurrentState = AuthDelegationState.ClientConnected;
            return await Task.FromResult(appConfig);
        }

        /// <inheritdoc />
        /// <summary>
        /// Handler Method for ReceiveEncryptionKeyAsync
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns>Returns encryption key</returns>
        public async Task<string> ReceiveEncryptionKeyAsync(CancellationToken cancellationToken = default)
        {
            Log.Debug($"Received request to get encryption key");
            return await _authDelegationPresenterOutput.GetEncryptionKey();
        }

        /// <inheritdoc />
        /// <summary>
        /// Handler Method for SendAppConfigAsync
        /// </summary>
        /// <param name="appConfig">AppConfig</param>
        /// <param name="cancellationToken">Cancellation Token</param>
        public async Task SendAppConfigAsync(AppConfig appConfig, CancellationToken cancellationToken = default)
        {
            Log.Debug("Received App Config");
            // Settings are applied before the completion or reg-code branch, so the presenter has
            // them even if the credential never arrives.
            UpdateAppConfig(appConfig);
            // IsAuthCompletion is checked first, so a config with both flags set takes only this
            // branch.
            if (appConfig.IsAuthCompletion)
            {
                // Blocks the calling thread for up to 10000 ms, checking every 10 ms, because the
                // credential travels on the separate anonymous pipe and may land after this
                // config.
                PollUntilCredentialsReceived(10000);
                // On timeout the state is not CredentialsReceived, so the credential is not
                // forwarded; the method still goes on to show the UI.
                if (CurrentState == AuthDelegationState.CredentialsReceived)
                {
                    // The state moves to AuthCompleted before the await, so it no longer reads
                    // CredentialsReceived while the presenter handles the credential.
                    CurrentState = AuthDelegationState.AuthCompleted;
                    await _authDelegationPresenterOutput.ReceiveCredential(_securedCredential);
                }
            }
            else if (appConfig.IsChangeRegCode)
            {
                CurrentState = AuthDelegationState.RegcodeChangeRequested;
                _authDelegationPresenterOutput.ChangeRegCode();
            }

            // Runs on every path, placing the main window at the position and z-layer sent by the
            // other process.
            _authDelegationPresenterOutput.ShowUi(new Point(appConfig.Left, appConfig.Top),
                                                  appConfig.State.TranslateWindowZLayerStateFromModel());
        }

        /// <inheritdoc />
        /// <summary>
        /// Handler method for SendUiReadyMessageAsync
        /// </summary>
        /// <param name="cancellationToken">Cancellation Token</param>
        public async Task SendUiReadyMessageAsync(CancellationToken cancellationToken = default)
        {
            Log.Info($"Window in auth process has loaded, hiding main process");
            // Hides the main window once the other process reports that its own window has loaded.
            _authDelegationPresenterOutput.HideUi();
        }

        /// <summary>
        /// Method to stop the running IPC server
        /// </summary>
        public void StopServer()
        {
            // Covers both a second stop and a stop after a failed start, since StartServer sets
            // ServerStarted only on success.
            if (CurrentState == AuthDelegationState.ServerStopped)
            {
                Log.Info("IPC server is already in stopped state");
                return;
            }

            try
            {
                Log.Info("Stopping IPC server");
                // The state is set before disposal, so a repeated call returns early even if the
                // steps below throw.
                CurrentState = AuthDelegationState.ServerStopped;
                ReadPipeServer?.Dispose();
                _authDelegationServer.Stop();
            }
            catch (Exception e)
            {
                // Failures are logged and swallowed, so callers cannot tell whether shutdown
                // finished.
                Log.Error("Error occurred while stopping IPC server", e);
            }
        }

        /// <summary>
        /// Method to update AppConfig
        /// </summary>
        /// <param name="appConfig"> AppConfig</param>
        private void UpdateAppConfig(AppConfig appConfig)
        {
            // Locale is pushed only when it is non-empty, while the proxy, remember-me and
            // save-registration settings are always pushed.
            if (!string.IsNullOrEmpty(appConfig.Locale))
            {
                _authDelegationPresenterOutput.UpdateLocale(appConfig.Locale);
            }

            _authDelegationPresenterOutput.UpdateProxy(appConfig.ProxyConfig.ToProxySettings());
            _authDelegationPresenterOutput.UpdateRememberMe(appConfig.IsRememberMe);
            _authDelegationPresenterOutput.UpdateSaveRegistrationList(appConfig.IsSaveRegistrationList);
        }

        /// <summary>
        /// Poll until credentials are received
        /// </summary>
        /// <param name="timeoutInMs"></param>
        private void PollUntilCredentialsReceived(int timeoutInMs, int pollingIntervalInMs = 10)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            try
            {
                // Example: a timeout of 10000 with an interval of 10 gives about 1000 checks at
                // most. The loop exits as soon as the state equals CredentialsReceived and returns
                // at once if it already does. Any other state, including AuthCompleted, waits the
                // full timeout.
                while (CurrentState != AuthDelegationState.CredentialsReceived && sw.ElapsedMilliseconds < timeoutInMs)
                {
                    Thread.Sleep(pollingIntervalInMs);
                }
            }
            finally
            {
                sw.Stop();
            }
        }
    }
}
