/*
 * Waits for the desktop to reach the running mode given to SetNewRunningMode, which must be called
 * before BeginUseCase because that mode is compared on every read. BeginUseCase reads the desktop
 * through the interactor directly, with no base class catching its errors. It checks the mode,
 * then the deadline fixed at its start, then waits one poll interval. CancelPolling and Dispose
 * share one CancellationTokenSource, which ends the wait without any output.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase
{
    /// <summary>
    /// Reads the desktop again and again until it runs in the new mode (success), the broker
    /// fails or the time runs out (error), or the dialog is closed (no result).
    /// </summary>
    public class SwitchRunningModeTransitionPresenter : PresenterBase<ISwitchRunningModeTransitionPresenterOutput>, ISwitchRunningModeTransitionPresenterInput
    {
        private readonly SelfServiceInteractor _interactor;
        private readonly TimeSpan _pollInterval;
        private readonly TimeSpan _timeout;
        private readonly CancellationTokenSource _polling = new CancellationTokenSource();
        private RunningMode _newRunningMode;

        public SwitchRunningModeTransitionPresenter(SelfServiceInteractor interactor)
            : this(interactor, TimeSpan.FromSeconds(5), TimeSpan.FromMinutes(5))
        {
        }

        internal SwitchRunningModeTransitionPresenter(SelfServiceInteractor interactor, TimeSpan pollInterval, TimeSpan timeout)
        {
            _interactor = interactor;
            _pollInterval = pollInterval;
            _timeout = timeout;
        }

        /// <summary>
        /// The mode the switch was asked for; set before the use case begins.
        /// </summary>
        public void SetNewRunningMode(RunningMode runningMode)
        {
            _newRunningMode = runningMode;
        }

        public override async Task BeginUseCase()
        {
            var token = _polling.Token;
            // With the defaults the deadline falls 5 minutes after polling starts. The mode is
            // checked before the deadline, so a read that ends past the deadline but finds the new
            // mode still shows success.
            var deadline = DateTime.UtcNow + _timeout;
            try
            {
                while (true)
                {
                    var workspace = await _interactor.DescribeWorkspaceAsync();
                    // The read itself takes no token, so a cancel during it is only noticed here,
                    // before any output is sent.
                    token.ThrowIfCancellationRequested();
                    if (workspace.RunningMode == _newRunningMode)
                    {
                        Output.ShowSuccess();
                        return;
                    }

                    if (DateTime.UtcNow >= deadline)
                    {
                        Log.Warning($"The desktop did not switch to {_newRunningMode} in time");
                        Output.ShowError();
                        return;
                    }

                    // Cancelling wakes this delay at once with an OperationCanceledException.
                    await Task.Delay(_pollInterval, token);
                }
            }
            catch (OperationCanceledException)
            {
                Log.Debug("Running mode polling cancelled");
            }
            catch (Exception ex)
            {
                // An exception from a read that raced with a cancel is dropped, so a dialog that
                // was disposed is not sent an error.
                if (!token.IsCancellationRequested)
                {
                    Log.Warning($"Running mode polling failed: {ex.Message}");
                    Output.ShowError();
                }
            }
        }

        public void CancelPolling()
        {
            _polling.Cancel();
        }

        public override void Dispose()
        {
            // Cancelling first makes a poll still in flight finish without calling Output.
            CancelPolling();
            base.Dispose();
        }
    }
}
