/*
 * Chooses the sign-in methods for a session and opens the page for the first one. A session that
 * already holds credentials gets only reconnecting. Otherwise the registration's method names are
 * matched case-insensitively against a fixed table, each known name creates a new method object,
 * and unknown names are logged and dropped. ProceedTo routes on the type of the first method, and
 * an empty list leads to the error page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;
using WorkSpacesClient.Common.UseCases.StartupUseCase;

namespace WorkSpacesClient.Common.UseCases.Authenticate
{
    public class AuthenticateManager : IAuthenticateManager
    {
        /// <summary>
        /// The method names of the registration data.
        /// </summary>
        private static readonly Dictionary<string, Func<BaseAuthenticationMethod>> MethodsByName =
            new Dictionary<string, Func<BaseAuthenticationMethod>>(StringComparer.OrdinalIgnoreCase)
            {
                ["WarpDrive"] = () => new WarpDriveAuthenticationMethod(),
                ["SSO"] = () => new SSOAuthenticationMethod(),
                ["DeviceAuth"] = () => new DeviceAuthenticationMethod()
            };

        private readonly IAuthenticateRouter _router;

        public AuthenticateManager(IAuthenticateRouter router)
        {
            _router = router;
        }

        public IList<BaseAuthenticationMethod> GetAuthenticationMethods(Session session)
        {
            // Credentials already held take priority over whatever the registration offers.
            if (session.HasCredentials)
            {
                return new List<BaseAuthenticationMethod> { new ReconnectAuthenticationMethod() };
            }

            // A missing registration code or method list gives an empty result, which ProceedTo
            // sends to the error page.
            var names = session.RegistrationCode?.AuthenticationMethods ?? new List<string>();
            // Each unknown name is logged, once for every time it appears.
            foreach (var unknown in names.Where(n => !MethodsByName.ContainsKey(n)))
            {
                Log.Warning($"Sign-in method '{unknown}' is not supported");
            }

            // The registration's order is kept, and a duplicate name gives two instances; for
            // example, ["sso","Foo","WarpDrive"] gives SSO, then WarpDrive.
            return names.Where(MethodsByName.ContainsKey).Select(n => MethodsByName[n]()).ToList();
        }

        public void ProceedTo(IEnumerable<BaseAuthenticationMethod> methods, StartUpConfigDto startUpConfigDto)
        {
            // Only the first method counts; a null or empty sequence falls to default.
            switch (methods?.FirstOrDefault())
            {
                case WarpDriveAuthenticationMethod warpDrive:
                    _router.NavigateToWarpDrive(warpDrive, startUpConfigDto);
                    break;
                case SSOAuthenticationMethod sso:
                    _router.NavigateToSSO(sso, startUpConfigDto);
                    break;
                case DeviceAuthenticationMethod device:
                    _router.NavigateToDeviceAuth(device, startUpConfigDto);
                    break;
                case ReconnectAuthenticationMethod reconnect:
                    _router.NavigateToReconnect(reconnect);
                    break;
                // Here only changing the registration is offered, not a retry.
                default:
                    _router.NavigateToErrorUseCase(new ErrorContextDto
                    {
                        Message = LocalizedStrings.SIGN_IN_NO_METHOD,
                        CanChangeRegistration = true
                    });
                    break;
            }
        }

        public void BeginReauthenticate()
        {
            _router.NavigateToReauthenticate();
        }
    }
}
