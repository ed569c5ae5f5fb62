/*
 * BeginUseCase checks that the session has a registration and a cached auth code, shows the status
 * page, and awaits AllocateAsync. AllocateAsync talks to the broker and returns the router step to
 * take instead of taking it. BeginUseCase then makes one Leave call with that step, or replaces
 * the step with reconnect when the broker answers Unauthorized, or leaves with the error message
 * that ErrorMessageFor picks.
 */
using System;
using System.Threading.Tasks;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.BaseWorkspaceStatusUseCase;
using WorkSpacesClient.Common.UseCases.CoBrandingUseCase;
using WorkSpacesClient.Common.UseCases.CommonInteractors;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;

namespace WorkSpacesClient.Common.UseCases.PrepareWorkspaceUseCase
{
    /// <summary>
    /// After sign-in: finds the user's desktop, has the broker open a session on it, and leaves
    /// for that session in the desktop's protocol (through the smart-card PIN page when the
    /// desktop asks for it). A refusal leads to reconnect (sign-in expired) or the error page.
    /// </summary>
    public class PrepareWorkspacePresenter : SessionStatusPresenterBase<IPrepareWorkspacePresenterOutput, IPrepareWorkspaceRouter>, IPrepareWorkspacePresenterInput
    {
        private readonly IWsBrokerGateway _broker;
        private readonly IWspGAChecker _wspGAChecker;

        public PrepareWorkspacePresenter(IWsBrokerGateway broker, ISessionManager sessionManager, ICobrandingInteractor cobrandingInteractor,
            IWspGAChecker wspGAChecker, IPrepareWorkspaceRouter router)
            : base(sessionManager, cobrandingInteractor, router)
        {
            _broker = broker;
            _wspGAChecker = wspGAChecker;
        }

        public override async Task BeginUseCase()
        {
            var session = Session;
            // Without a registration the user is sent to register; without a cached auth code, to
            // the pre-session step.
            if (session?.RegistrationCode == null)
            {
                Leave(r => r.NavigateToRegisterUseCase());
                return;
            }

            if (string.IsNullOrEmpty(session.CachedAuthCode))
            {
                Leave(r => r.NavigateToBeginPreSessionUseCase());
                return;
            }

            ShowStatusPage(LocalizedStrings.PREPARE_WORKSPACE_TITLE, LocalizedStrings.PREPARE_WORKSPACE_FINDING);
            Action<IPrepareWorkspaceRouter> next;
            try
            {
                next = await AllocateAsync(session);
            }
            catch (WsBrokerException ex) when (ex.ErrorCode == BrokerErrorCode.Unauthorized)
            {
                // The filter lets only Unauthorized reach this catch, from either broker call; any
                // other broker error falls to the next catch.
                Log.Info("The broker no longer accepts the sign-in; reconnecting");
                next = r => r.NavigateToReconnectUseCase();
            }
            catch (Exception ex)
            {
                Log.Error("Preparing the desktop failed", ex);
                // LeaveWithError ends the use case here, so the Leave below is not reached.
                LeaveWithError(ErrorMessageFor(ex));
                return;
            }

            Leave(next);
        }

        private async Task<Action<IPrepareWorkspaceRouter>> AllocateAsync(Session session)
        {
            var workspace = await _broker.DescribeWorkspaceAsync(session.CachedAuthCode);
            // If the use case was left while the describe call ran, a step that does nothing is
            // returned for Leave.
            if (HasLeft)
            {
                return r => { };
            }

            // A WSP desktop is refused when WSP is not available in the registration's region;
            // that error page offers a retry and a change of registration.
            if (workspace.Protocol == Protocols.WSP && !_wspGAChecker.IsWspAvailable(session.RegistrationCode.Region))
            {
                return r => r.NavigateToErrorUseCase(new ErrorContextDto { Message = LocalizedStrings.PREPARE_WORKSPACE_ERROR_PROTOCOL, CanRetry = true, CanChangeRegistration = true });
            }

            // The status message moves from finding to starting and names the desktop.
            Output.SetMessage(string.Format(LocalizedStrings.PREPARE_WORKSPACE_STARTING, workspace.WorkspaceName));
            var resource = await _broker.AllocateResourceAsync(session.CachedAuthCode, workspace.WorkspaceId);
            // The session id is recorded before any branch, so it is kept whichever page comes
            // next.
            session.SessionIds.Add(resource.SessionId);
            // A PIN request takes precedence over the protocol.
            if (resource.IsSmartCardPinRequired)
            {
                return r => r.NavigateToSmartCardPinUseCase(resource);
            }

            // The route follows the allocation's protocol, not the described desktop's; anything
            // but WSP goes to PCoIP provisioning.
            if (resource.Protocol == Protocols.WSP)
            {
                return r => r.NavigateToHighlanderStreamingUseCase(resource.ToPreparedHighlanderResource());
            }

            return r => r.NavigateToPcoipSessionProvisionUseCase(resource.ToPcoipAllocatedResource());
        }

        private static string ErrorMessageFor(Exception exception)
        {
            // An exception other than WsBrokerException gives a null code and so the default
            // message. For example, WorkspaceBusy gives the self-service busy text.
            switch ((exception as WsBrokerException)?.ErrorCode)
            {
                case BrokerErrorCode.WorkspaceNotFound:
                    return LocalizedStrings.PREPARE_WORKSPACE_ERROR_NOT_FOUND;
                case BrokerErrorCode.WorkspaceBusy:
                    return LocalizedStrings.SELF_SERVICE_ERROR_BUSY;
                default:
                    return LocalizedStrings.PREPARE_WORKSPACE_ERROR_FAILED;
            }
        }
    }
}
