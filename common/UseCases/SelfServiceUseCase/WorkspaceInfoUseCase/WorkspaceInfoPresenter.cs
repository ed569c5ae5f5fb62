/*
 * Builds the details dialog's content by merging the broker's description of the desktop with data
 * from the current sign-in session, then hands it to the view in one call. When the description
 * cannot be read, the base class has already shown the error and nothing is set. The session may
 * be absent: the user name then falls back to the broker's, registration code and region stay
 * null, and the session ids list is empty.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.ChangeComputeTypeUseCase;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.WorkspaceInfoUseCase
{
    /// <summary>
    /// Shows the desktop's details: what the broker says of it, with the user, registration and
    /// streaming sessions of this sign-in.
    /// </summary>
    public class WorkspaceInfoPresenter : SelfServicePresenterBase<IWorkspaceInfoPresenterOutput>, IWorkspaceInfoPresenterInput
    {
        private const string StreamingProtocolTermsUrl = "https://cloud-desktop.example/streaming-protocol-terms/";

        private readonly ISessionManager _sessionManager;

        public WorkspaceInfoPresenter(SelfServiceInteractor interactor, ISessionManager sessionManager) : base(interactor)
        {
            _sessionManager = sessionManager;
        }

        public override async Task BeginUseCase()
        {
            var workspace = await DescribeWorkspaceAsync();
            if (workspace == null)
            {
                return;
            }

            // The session is read once, so every field below comes from the same session object.
            var session = _sessionManager.CurrentSession;
            // AVAILABLE is coloured green and UNHEALTHY red; every other state gets the default
            // colour. SessionIds is copied into a new list, so later changes to the session's list
            // do not reach the view.
            Output.SetWorkspaceInfo(new WorkspaceInfoDto
            {
                Username = session?.CachedUsername ?? workspace.UserName,
                RegCode = session?.RegistrationCode?.Code,
                Region = session?.RegistrationCode?.Region?.Name,
                WorkspaceName = workspace.WorkspaceName,
                WorkspaceId = workspace.WorkspaceId,
                ComputeType = ComputeTypes.ShortName(workspace.ComputeType),
                Status = StatusText(workspace.State),
                StatusColor = workspace.State == WorkspaceState.AVAILABLE ? StatusColor.GREEN
                    : workspace.State == WorkspaceState.UNHEALTHY ? StatusColor.RED : StatusColor.DEFAULT,
                Ip = workspace.IpAddress,
                protocol = workspace.Protocol,
                BellatiaTermsUrl = StreamingProtocolTermsUrl,
                SessionIds = new List<string>(session?.SessionIds ?? new List<string>())
            });
        }

        /// <summary>
        /// Any state other than the four named cases falls to the default branch and shows the
        /// unhealthy text. Unless that state is UNHEALTHY itself, it still keeps the default
        /// colour.
        /// </summary>
        private static string StatusText(WorkspaceState state)
        {
            switch (state)
            {
                case WorkspaceState.AVAILABLE:
                    return LocalizedStrings.WORKSPACE_STATE_AVAILABLE;
                case WorkspaceState.REBOOTING:
                    return LocalizedStrings.WORKSPACE_STATE_REBOOTING;
                case WorkspaceState.REBUILDING:
                    return LocalizedStrings.WORKSPACE_STATE_REBUILDING;
                case WorkspaceState.MODIFYING:
                    return LocalizedStrings.WORKSPACE_STATE_MODIFYING;
                default:
                    return LocalizedStrings.WORKSPACE_STATE_UNHEALTHY;
            }
        }
    }
}
