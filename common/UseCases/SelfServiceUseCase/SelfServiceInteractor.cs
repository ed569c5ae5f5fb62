using System.Threading.Tasks;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase
{
    /// <summary>
    /// Reads and changes the signed-in user's desktop through the broker, on behalf of the
    /// self-service dialogs.
    /// </summary>
    public class SelfServiceInteractor
    {
        private readonly IWsBrokerGateway _broker;
        private readonly ISessionManager _sessionManager;

        public SelfServiceInteractor(IWsBrokerGateway broker, ISessionManager sessionManager)
        {
            _broker = broker;
            _sessionManager = sessionManager;
        }

        private string AuthCode => _sessionManager.CurrentSession?.CachedAuthCode;

        public Task<WorkspaceDescription> DescribeWorkspaceAsync()
        {
            return _broker.DescribeWorkspaceAsync(AuthCode);
        }

        /// <summary>
        /// Sends the action for the user's desktop (the request's workspace id is filled in here).
        /// </summary>
        public async Task PerformAsync(ResourceActionRequest request)
        {
            var workspace = await DescribeWorkspaceAsync();
            request.WorkspaceId = workspace.WorkspaceId;
            Log.Info($"Self-service {request.Action} for desktop {request.WorkspaceId}");
            await _broker.PerformResourceActionAsync(AuthCode, request);
        }
    }
}
