/*
 * Signs in on a transition page as the user this device is enrolled for. BeginUseCase reads the
 * device UUID and asks the sign-in gateway to sign in with it under the current registration code.
 * A thrown exception leads to a service-unavailable error that allows retry. A null result means
 * the device is not enrolled: a login failure metric is emitted, and the error page offers only a
 * change of registration. Otherwise the user name and auth code, with no password, go to
 * SignInCompletion.
 */
using System;
using System.Threading.Tasks;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.Services.Metrics;
using WorkSpacesClient.Common.UseCases.CommonGateways;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;
using WorkSpacesClient.Common.UseCases.StartupUseCase;

namespace WorkSpacesClient.Common.UseCases.Authenticate.DeviceAuthentication
{
    /// <summary>
    /// Signs in as the user this device is enrolled for, on a transition page.
    /// </summary>
    public class DeviceAuthenticationPresenter : PresenterBase<IDeviceAuthenticationPresenterOutput>, IDeviceAuthenticationPresenterInput
    {
        private readonly IAuthenticateRouter _router;
        private readonly ISessionManager _sessionManager;
        private readonly IStateManager _stateManager;
        private readonly ISignInGateway _signInGateway;
        private readonly IDevice _device;

        public DeviceAuthenticationPresenter(IAuthenticateRouter router, ISessionManager sessionManager, IStateManager stateManager,
            ISignInGateway signInGateway, IDevice device)
        {
            _router = router;
            _sessionManager = sessionManager;
            _stateManager = stateManager;
            _signInGateway = signInGateway;
            _device = device;
        }

        public void Initialise(DeviceAuthenticationMethod method, StartUpConfigDto startUpConfigDto)
        {
            // The method carries nothing this page needs; the session holds the registration.
        }

        public override async Task BeginUseCase()
        {
            Output.SetTitle(LocalizedStrings.SIGN_IN_WITH_DEVICE);
            SignInResult result;
            // Declared outside the try so that the not-enrolled warning can name the device.
            string deviceId = null;
            try
            {
                // Any exception from reading the UUID or from the gateway call is caught below and
                // treated as the service being unreachable.
                deviceId = _device.GetDeviceUUID();
                result = await _signInGateway.SignInDeviceAsync(_sessionManager.CurrentSession.RegistrationCode, deviceId);
            }
            catch (Exception e)
            {
                Log.Error("The sign-in service could not be reached", e);
                _router.NavigateToErrorUseCase(new ErrorContextDto { Message = LocalizedStrings.SIGN_IN_SERVICE_UNAVAILABLE, CanRetry = true, CanChangeRegistration = true });
                return;
            }

            // Null means the service answered but has no user for this device, so no retry is
            // offered here.
            if (result == null)
            {
                Log.Warning($"This device is not enrolled for sign-in: {deviceId}");
                // Only this outcome emits a metric on this page.
                Metric.Emit(Operation.Login, MetricResult.Failure);
                _router.NavigateToErrorUseCase(new ErrorContextDto { Message = LocalizedStrings.SIGN_IN_DEVICE_NOT_ENROLLED, CanChangeRegistration = true });
                return;
            }

            // The password is null because a device sign-in yields only a user name and an auth
            // code.
            SignInCompletion.Complete(_sessionManager, _stateManager, _router, result.UserName, null, result.AuthCode);
        }
    }
}
