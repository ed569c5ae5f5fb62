/*
 * Connects a named-pipe SSO server to the authentication presenter. StartServer creates and starts
 * an SSOAuthenticationServer with this handler as its service, and the server calls
 * SendAuthenticationDetailsAsync when a client delivers the auth state and code. The handler hands
 * those values to the presenter on the captured synchronization context. A single CurrentState
 * records the lifecycle: Pending, then Started, then AuthReceived and AuthFinished, or Stopped.
 * Details are forwarded only while the state is Started, so only the first delivery reaches the
 * presenter.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.Authenticate.SSOAuthentication;
using WorkSpacesClient.Windows.ipc;
using WorkSpacesClient.Windows.ipc.model;

namespace WorkSpacesClient.Windows.UseCases.Authenticate.SSOAuthentication
{
    public class SSOAuthenticationIpcHandler : SSOAuthenticationService.IAsync
    {
        public SSOAuthenticationIpcHandler(ISSOAuthenticationPresenterInput ssoAuthenticationPresenterInput, SynchronizationContext synchronizationContext)
        {
            _ssoAuthenticationPresenterInput = ssoAuthenticationPresenterInput;
            _synchronizationContext = synchronizationContext;
            CurrentState = SSOAuthenticationServerState.Pending;
        }

        public SSOAuthenticationServerState CurrentState { get; set; }

        public async Task StartServer(string pipeName)
        {
            // The handler creates at most one server. A second call, or any call after the state
            // has left Pending, returns without building or starting another.
            if (_ssoAuthServer != null || CurrentState != SSOAuthenticationServerState.Pending)
            {
                Log.Info("IPC server has already been created or started");
                return;
            }

            _ssoAuthServer = new SSOAuthenticationServer(pipeName, this);
            await _ssoAuthServer.Start();
            CurrentState = SSOAuthenticationServerState.Started;
        }

        public void StopServer()
        {
            if (CurrentState == SSOAuthenticationServerState.Stopped)
            {
                Log.Info("IPC server is already in stopped state");
                return;
            }

            try
            {
                Log.Info("Stopping IPC server");
                // The state becomes Stopped before Stop runs. If Stop throws, the handler still
                // reports Stopped, and later StopServer and SendAuthenticationDetailsAsync calls
                // return early.
                CurrentState = SSOAuthenticationServerState.Stopped;
                _ssoAuthServer.Stop();
            }
            catch (Exception e)
            {
                Log.Error("Error occurred while stopping IPC server", e);
            }
        }

        /// <summary>
        /// This is an explicit interface implementation, so it can only be called through
        /// SSOAuthenticationService.IAsync, which is how the server reaches it.
        /// </summary>
        Task<SSOAuthenticationServerState> SSOAuthenticationService.IAsync.SendAuthenticationDetailsAsync(SSOAuthenticationDetails authDetails, CancellationToken cancellationToken)
        {
            // In any state other than Started, the state is returned without forwarding. For
            // example, a second delivery after the first returns AuthFinished and does nothing
            // else.
            if (CurrentState != SSOAuthenticationServerState.Started)
            {
                return Task.FromResult(CurrentState);
            }

            Log.Info("SendAuthenticationDetailsAsync called by client");

            CurrentState = SSOAuthenticationServerState.AuthReceived;
            // Post queues the presenter call on the context and returns at once. This method
            // therefore reports AuthFinished before CompleteUseCaseAsync runs, and the task that
            // call returns is not awaited here.
            _synchronizationContext.Post(o =>
            {
                _ssoAuthenticationPresenterInput.CompleteUseCaseAsync(authDetails.AuthState, authDetails.AuthCode);
            }, null);

            CurrentState = SSOAuthenticationServerState.AuthFinished;
            return Task.FromResult(CurrentState);
        }

        private readonly ISSOAuthenticationPresenterInput _ssoAuthenticationPresenterInput;
        private SSOAuthenticationServer _ssoAuthServer;
        private SynchronizationContext _synchronizationContext;
    }
}
