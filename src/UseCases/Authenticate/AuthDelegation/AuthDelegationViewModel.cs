/*
 * Starts the sign-in helper process and relays the hand-off server's calls between it and the main
 * window's view and presenter. The hand-off begins the first time a view is set. After that, view
 * calls run on the caller's thread, and calls that change state or navigation are queued to the UI
 * thread.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.Authenticate.AuthDelegation;
using WorkSpacesClient.Common.UseCases.CommonGateways;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;
using WorkSpacesClient.Windows.Infrastructure;

namespace WorkSpacesClient.Windows.UseCases.Authenticate.AuthDelegation
{
    /// <summary>
    /// The main window's page while the sign-in runs in a helper process: once the view is set it
    /// starts the hand-off server and then the helper (this program, with the authenticator
    /// command line and the anonymous pipe's handle), and passes the server's calls to the view
    /// and the presenter. Calls that lead to navigation are posted to the UI thread.
    /// </summary>
    public class AuthDelegationViewModel : WindowsViewModelBase<IAuthDelegationPresenterInput>, IAuthDelegationPresenterOutput
    {
        /// <summary>
        /// Set by SetView before the hand-off starts, so the server's calls that read it without a
        /// null check can rely on it.
        /// </summary>
        private IAuthDelegationView _view;
        private AuthDelegationHandler _handler;
        private Process _helper;

        public void SetView(IAuthDelegationView view)
        {
            _view = view;
            // A later SetView only swaps the view; it starts no second server or helper.
            if (_handler == null)
            {
                StartHandOff();
            }
        }

        /// <summary>
        /// Declared async void, so any failure is caught and reported here, because no caller could
        /// observe it.
        /// </summary>
        private async void StartHandOff()
        {
            try
            {
                _handler = new AuthDelegationHandler(this);
                // The server is awaited before the helper starts, so the pipe exists when the
                // helper connects.
                await _handler.StartServer(Presenter.PipeName, Presenter.RegistrationCode);
                var arguments = CliGateway.BuildAuthenticatorArguments(Presenter.PipeName, _handler.ReadPipeServer.ClientHandle);
                // Relaunches this same executable as the helper, created directly rather than
                // through the shell.
                _helper = Process.Start(new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName, arguments) { UseShellExecute = false });
                // Called only after Process.Start has returned.
                _handler.ReadPipeServer.ReleaseClientHandle();
                // The handler is attached before raising is enabled.
                _helper.Exited += OnHelperExited;
                _helper.EnableRaisingEvents = true;
            }
            catch (Exception e)
            {
                Log.Error("Could not start the sign-in helper process", e);
                // A failure at any step goes to the presenter as its exception message.
                Presenter?.AuthProcessFailed(e.Message);
            }
        }

        private void OnHelperExited(object sender, EventArgs e)
        {
            // Process.Exited fires on a worker thread, so the presenter is reached through the
            // dispatcher.
            OnUiThread(() => Presenter?.AuthProcessExited());
        }

        public Task<Point> GetWindowPosition()
        {
            // Answered synchronously and wrapped in a finished task.
            return Task.FromResult(_view.GetWindowPostion());
        }

        public Task<WindowZLayerState> GetWindowZLayerState()
        {
            return Task.FromResult(_view.GetWindowState());
        }

        public Task<string> GetEncryptionKey()
        {
            return Task.FromResult(Presenter.GetEncryptionKey());
        }

        public Task ReceiveCredential(SecuredCredential credential)
        {
            // The task completes at once; the presenter's handling of the credential runs later on
            // the UI thread.
            OnUiThread(() => Presenter?.ReceiveCredentialAsync(credential));
            return Task.CompletedTask;
        }

        public void ChangeRegCode()
        {
            OnUiThread(() => Presenter?.ChangeRegCode());
        }

        public void ShowUi(Point position, WindowZLayerState state)
        {
            _view?.ShowUi(position, state);
        }

        public void HideUi()
        {
            _view?.HideUi();
        }

        public void UpdateLocale(string locale)
        {
            Presenter?.UpdateLocale(locale);
        }

        public void UpdateProxy(ProxySettings proxySettings)
        {
            Presenter?.UpdateProxy(proxySettings);
        }

        public void UpdateRememberMe(bool isRememberMe)
        {
            Presenter?.UpdateRememberMe(isRememberMe);
        }

        public void UpdateSaveRegistrationList(bool isSaveRegistrationList)
        {
            Presenter?.UpdateSaveRegistrationList(isSaveRegistrationList);
        }

        /// <summary>
        /// Detaches Exited first, so disposing raises no AuthProcessExited. Disposing the Process
        /// object frees only its handle and leaves the helper running. The server is stopped
        /// afterwards.
        /// </summary>
        public override void OnDispose()
        {
            if (_helper != null)
            {
                _helper.Exited -= OnHelperExited;
                _helper.Dispose();
                _helper = null;
            }

            _handler?.StopServer();
            base.OnDispose();
        }

        private static void OnUiThread(Action action)
        {
            // BeginInvoke queues the action without waiting. With no current Application the
            // action is dropped.
            System.Windows.Application.Current?.Dispatcher.BeginInvoke(action);
        }
    }
}
