/*
 * Resolves an allocated PCoIP host to an address for the streaming step. Initialise stores the
 * allocation. BeginUseCase then shows the connecting status, resolves the host by DNS and builds a
 * PreparedResource that keeps the host name as the SNI. It leaves for streaming only after all of
 * that succeeds.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.BaseWorkspaceStatusUseCase;
using WorkSpacesClient.Common.UseCases.CoBrandingUseCase;

namespace WorkSpacesClient.Common.UseCases.SessionProvisionUseCase
{
    /// <summary>
    /// Turns the PCoIP host the broker allocated into a session ready to connect (its address
    /// resolved) and hands it to the session factory; a host that cannot be resolved, or a
    /// session that does not start, leads to the error page.
    /// </summary>
    public class SessionProvisionPresenter : SessionStatusPresenterBase<ISessionProvisionPresenterOutput, ISessionProvisionRouter>, ISessionProvisionPresenterInput
    {
        /// <summary>
        /// Set by Initialise, which must run before BeginUseCase; if it is left null, the host
        /// check below fails and the error page follows.
        /// </summary>
        private PcoipAllocatedResource _resource;

        public SessionProvisionPresenter(ISessionManager sessionManager, ICobrandingInteractor cobrandingInteractor, ISessionProvisionRouter router)
            : base(sessionManager, cobrandingInteractor, router)
        {
        }

        public void Initialise(PcoipAllocatedResource resource)
        {
            _resource = resource;
        }

        public override async Task BeginUseCase()
        {
            ShowStatusPage(LocalizedStrings.SESSION_PROVISION_TITLE, string.Format(LocalizedStrings.SESSION_PROVISION_CONNECTING, _resource?.Host));
            PreparedResource prepared;
            try
            {
                if (string.IsNullOrEmpty(_resource?.Host))
                {
                    throw new ArgumentException("No PCoIP host was allocated");
                }

                var addresses = await Dns.GetHostAddressesAsync(_resource.Host);
                // Prefers an IPv4 address: for results [IPv6, IPv4] the IPv4 one is used, and with
                // only IPv6 results the first is taken. An empty result makes First throw, which
                // the catch turns into the error page.
                var address = addresses.FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork) ?? addresses.First();
                prepared = new PreparedResource
                {
                    Ip = address.ToString(),
                    Port = _resource.Port,
                    Sni = _resource.Host,
                    SessionId = _resource.SessionId,
                    ConnectionTag = _resource.ConnectionTag
                };
            }
            catch (Exception ex)
            {
                Log.Error("Provisioning the PCoIP session failed", ex);
                LeaveWithError(LocalizedStrings.SESSION_START_FAILED);
                return;
            }

            // This call sits outside the try, so an exception from navigation is not reported as a
            // provisioning failure; prepared is assigned here because the catch always returns.
            Leave(r => r.NavigateToStreamingUseCase(prepared));
        }
    }
}
