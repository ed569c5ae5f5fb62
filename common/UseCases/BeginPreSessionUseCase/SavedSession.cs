using System;
using System.Linq;
using System.Threading.Tasks;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.CoBrandingUseCase;
using WorkSpacesClient.Common.UseCases.CommonGateways;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase;

namespace WorkSpacesClient.Common.UseCases.BeginPreSessionUseCase
{
    /// <summary>
    /// The current session; at start (and in the sign-in helper process) there is none yet, so it
    /// is made from the saved current registration, as the registration service describes it now.
    /// </summary>
    internal static class SavedSession
    {
        /// <summary>
        /// The session, or the error to show; both null when no registration is saved.
        /// </summary>
        public static async Task<(Session Session, ErrorContextDto Error)> GetOrRestoreAsync(ISessionManager sessionManager,
            ISettingsInteractor settings, IRegistrationGateway registrationGateway, ICobrandingInteractor cobranding)
        {
            if (sessionManager.CurrentSession != null)
            {
                return (sessionManager.CurrentSession, null);
            }

            var saved = settings.GetRegistrations().FirstOrDefault();
            if (saved == null)
            {
                return (null, null);
            }

            Registration registration;
            try
            {
                registration = await registrationGateway.GetRegistrationAsync(saved.RegistrationCode);
            }
            catch (Exception e)
            {
                Log.Error("The registration service could not be reached", e);
                return (null, new ErrorContextDto { Message = LocalizedStrings.SIGN_IN_SERVICE_UNAVAILABLE, CanRetry = true, CanChangeRegistration = true });
            }

            if (registration == null)
            {
                return (null, new ErrorContextDto { Message = LocalizedStrings.SIGN_IN_REGISTRATION_UNKNOWN, CanChangeRegistration = true });
            }

            cobranding.CacheAssets(registration.Assets);
            sessionManager.CurrentSession = new Session { RegistrationCode = registration };
            return (sessionManager.CurrentSession, null);
        }
    }
}
