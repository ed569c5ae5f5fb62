using System;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.CoBrandingUseCase;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;

namespace WorkSpacesClient.Common.UseCases.BaseWorkspaceStatusUseCase
{
    /// <summary>
    /// A status page on the way to a session: it shows who is signing in to which registration,
    /// with a Cancel button, and leaves through its router exactly once (for the error page when
    /// the session it leaves for does not start).
    /// </summary>
    public abstract class SessionStatusPresenterBase<TOutput, TRouter> : PresenterBase<TOutput>, IBaseWorkspaceStatusPresenterInput
        where TOutput : class, IBaseWorkspaceStatusPresenterOutput
        where TRouter : IBaseWorkspaceStatusRouter
    {
        private readonly ISessionManager _sessionManager;
        private readonly ICobrandingInteractor _cobrandingInteractor;
        private readonly TRouter _router;
        private bool _hasLeft;

        protected SessionStatusPresenterBase(ISessionManager sessionManager, ICobrandingInteractor cobrandingInteractor, TRouter router)
        {
            _sessionManager = sessionManager;
            _cobrandingInteractor = cobrandingInteractor;
            _router = router;
        }

        protected Session Session => _sessionManager.CurrentSession;

        /// <summary>
        /// True once the page has been left (or closed); later results are dropped.
        /// </summary>
        protected bool HasLeft => _hasLeft || IsDisposed;

        protected void ShowStatusPage(string title, string message)
        {
            Output.SetTitle(title);
            Output.SetUsername(Session?.CachedUsername);
            Output.SetRegistrationCode(Session?.RegistrationCode?.Code);
            var assets = _cobrandingInteractor.GetCachedAssets();
            if (assets != null)
            {
                Output.SetWsAssets(assets);
            }

            Output.SetCancelButton();
            Output.SetMessage(message);
        }

        protected void Leave(Action<TRouter> navigate)
        {
            if (HasLeft)
            {
                return;
            }

            _hasLeft = true;
            try
            {
                navigate(_router);
            }
            catch (Exception ex)
            {
                // The session factory could not start the session.
                Log.Error("Leaving the status page failed", ex);
                _router.NavigateToErrorUseCase(new ErrorContextDto { Message = LocalizedStrings.SESSION_START_FAILED, CanRetry = true, CanChangeRegistration = true });
            }
        }

        protected void LeaveWithError(string message)
        {
            Leave(r => r.NavigateToErrorUseCase(new ErrorContextDto { Message = message, CanRetry = true, CanChangeRegistration = true }));
        }

        /// <summary>
        /// Cancel ends the attempt: the session-ended page offers to reconnect.
        /// </summary>
        public void CancelOperation() => Leave(r => r.NavigateToSessionEndedUseCase());

        public void NavigateToBeginPreSessionUseCase() => Leave(r => r.NavigateToBeginPreSessionUseCase());

        /// <summary>
        /// The PIN is asked for as part of signing in again.
        /// </summary>
        public void NavigateToPinPage() => Leave(r => r.NavigateToBeginPreSessionUseCase());

        public void NavigateToRegistrationUseCase() => Leave(r => r.NavigateToRegisterUseCase());

        public void NavigateToReconnectUseCase() => Leave(r => r.NavigateToReconnectUseCase());
    }
}
