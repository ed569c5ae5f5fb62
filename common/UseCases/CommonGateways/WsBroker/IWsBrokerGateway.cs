using System.Threading.Tasks;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;

namespace WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker
{
    /// <summary>
    /// The broker, which commands the user's desktops. Every call names the signed-in user by the
    /// auth code the sign-in gave; a refusal throws a <see cref="WsBrokerException"/>.
    /// </summary>
    public interface IWsBrokerGateway
    {
        /// <summary>
        /// The desktop of the user the auth code belongs to, as it stands now.
        /// </summary>
        Task<WorkspaceDescription> DescribeWorkspaceAsync(string authCode);

        /// <summary>
        /// Asks for a change of the desktop; the broker accepts it or refuses it, and carries it
        /// out afterwards.
        /// </summary>
        Task PerformResourceActionAsync(string authCode, ResourceActionRequest request);

        /// <summary>
        /// Opens a streaming session on the user's desktop and answers where to stream from.
        /// </summary>
        Task<BrokerAllocateResourceResponseDto> AllocateResourceAsync(string authCode, string workspaceId);
    }
}
