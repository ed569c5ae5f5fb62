// Stand-in for the broker service, which commands the users' desktops. It keeps the desktops of
// Data/desktops.json in memory, one per user, accepts only the auth codes the sign-in stand-in
// issued (AuthCodes), and carries out each action on that state: a change passes through a busy
// state for a few reads of the desktop and then the desktop is available again. An allocation
// opens a session on an available desktop, streamed from the host of the data file's
// "streamingHost" (this machine when it is empty).
using System;
using System.Linq;
using System.Threading.Tasks;
using WorkSpacesClient.Common.UseCases.CommonGateways;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;

namespace ServiceStandIn
{
    public class BrokerStandIn : IWsBrokerGateway
    {
        private readonly object _lock = new object();
        private readonly BrokerData _data = StandInData.Load<BrokerData>("desktops");

        private string StreamingHost => string.IsNullOrEmpty(_data.StreamingHost) ? Environment.MachineName : _data.StreamingHost;

        public Task<WorkspaceDescription> DescribeWorkspaceAsync(string authCode)
        {
            return Run(() =>
            {
                var desktop = DesktopOf(authCode);
                if (desktop.ReadsLeft > 0 && --desktop.ReadsLeft == 0)
                {
                    desktop.RunningMode = desktop.PendingRunningMode ?? desktop.RunningMode;
                    desktop.PendingRunningMode = null;
                    desktop.State = WorkspaceState.AVAILABLE;
                }

                return new WorkspaceDescription
                {
                    WorkspaceId = desktop.WorkspaceId,
                    WorkspaceName = desktop.WorkspaceName,
                    UserName = desktop.UserName,
                    State = desktop.State,
                    ComputeType = desktop.ComputeType,
                    RootVolumeSizeGib = desktop.RootVolumeSizeGib,
                    UserVolumeSizeGib = desktop.UserVolumeSizeGib,
                    RunningMode = desktop.RunningMode,
                    IpAddress = StreamingHost,
                    Protocol = desktop.Protocol
                };
            });
        }

        public Task PerformResourceActionAsync(string authCode, ResourceActionRequest request)
        {
            return Run(() =>
            {
                var desktop = DesktopOf(authCode, request.WorkspaceId);
                if (desktop.State != WorkspaceState.AVAILABLE)
                {
                    throw new WsBrokerException(BrokerErrorCode.WorkspaceBusy, $"The desktop is {desktop.State}");
                }

                var busyState = WorkspaceState.MODIFYING;
                switch (request.Action)
                {
                    case ResourceAction.Reboot:
                        busyState = WorkspaceState.REBOOTING;
                        break;
                    case ResourceAction.Rebuild:
                        busyState = WorkspaceState.REBUILDING;
                        break;
                    case ResourceAction.ModifyComputeType:
                        Require(_data.ComputeTypes.Contains(request.ComputeType) && request.ComputeType != desktop.ComputeType, "compute type");
                        desktop.ComputeType = request.ComputeType;
                        break;
                    case ResourceAction.IncreaseRootVolume:
                        Require(request.VolumeSizeGib > desktop.RootVolumeSizeGib, "root volume size");
                        desktop.RootVolumeSizeGib = request.VolumeSizeGib;
                        break;
                    case ResourceAction.IncreaseUserVolume:
                        Require(request.VolumeSizeGib > desktop.UserVolumeSizeGib, "user volume size");
                        desktop.UserVolumeSizeGib = request.VolumeSizeGib;
                        break;
                    case ResourceAction.ModifyRunningMode:
                        Require(request.RunningMode != desktop.RunningMode, "running mode");
                        desktop.PendingRunningMode = request.RunningMode;
                        break;
                }

                desktop.State = busyState;
                desktop.ReadsLeft = Math.Max(1, _data.ReadsPerChange);
                return true;
            });
        }

        public Task<BrokerAllocateResourceResponseDto> AllocateResourceAsync(string authCode, string workspaceId)
        {
            return Run(() =>
            {
                Require(workspaceId != null, "desktop id");
                var desktop = DesktopOf(authCode, workspaceId);
                if (desktop.State != WorkspaceState.AVAILABLE)
                {
                    throw new WsBrokerException(BrokerErrorCode.WorkspaceBusy, $"The desktop is {desktop.State}");
                }

                return new BrokerAllocateResourceResponseDto
                {
                    Protocol = desktop.Protocol,
                    Host = StreamingHost,
                    Port = _data.StreamingPort,
                    SessionId = Guid.NewGuid().ToString(),
                    ConnectionToken = Guid.NewGuid().ToString("N"),
                    IsSmartCardPinRequired = desktop.SmartCardPinRequired
                };
            });
        }

        /// <summary>
        /// The desktop of the user the auth code was issued to (and, when given, with that id).
        /// </summary>
        private BrokerDesktop DesktopOf(string authCode, string workspaceId = null)
        {
            var user = AuthCodes.UserOf(authCode)
                ?? throw new WsBrokerException(BrokerErrorCode.Unauthorized, "The auth code was not issued by the sign-in service");
            return _data.Desktops.FirstOrDefault(d => d.UserName == user && (workspaceId == null || d.WorkspaceId == workspaceId))
                ?? throw new WsBrokerException(BrokerErrorCode.WorkspaceNotFound, $"No such desktop for {user}");
        }

        private static void Require(bool valid, string what)
        {
            if (!valid)
            {
                throw new WsBrokerException(BrokerErrorCode.InvalidRequest, $"The {what} is not accepted");
            }
        }

        private Task<T> Run<T>(Func<T> call)
        {
            try
            {
                lock (_lock)
                {
                    return Task.FromResult(call());
                }
            }
            catch (Exception ex)
            {
                return Task.FromException<T>(ex);
            }
        }
    }
}
