/*
 * Handles the main process's side of a sign-in that runs in a helper process. Each instance makes
 * its own pipe name and RSA key pair, and exports only the public half for the helper to encrypt
 * the password with. Setting changes from the helper are saved as they arrive. Credentials, a
 * change of registration code, the helper's exit and the helper's failure all race for one Finish
 * flag, and only the first of them acts. Credentials are decrypted and passed to SignInCompletion,
 * and every failure opens the error page. Dispose releases the key pair.
 */
using System;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase;
using WorkSpacesClient.Common.UseCases.StartupUseCase;

namespace WorkSpacesClient.Common.UseCases.Authenticate.AuthDelegation
{
    /// <summary>
    /// Waits for the sign-in helper process. Each sign-in has its own pipe name and key pair; the
    /// helper's settings are kept as they arrive, and its one result (credentials, a change of
    /// registration code, or its end) decides where the main window goes.
    /// </summary>
    public class AuthDelegationPresenter : PresenterBase<IAuthDelegationPresenterOutput>, IAuthDelegationPresenterInput
    {
        private readonly IAuthenticateRouter _router;
        private readonly ISessionManager _sessionManager;
        private readonly IStateManager _stateManager;
        private readonly ISettingsInteractor _settings;
        /// <summary>
        /// The private half is used only to decrypt the helper's password, and GetEncryptionKey
        /// exports only the public half.
        /// </summary>
        private readonly RSA _keyPair = new RSACryptoServiceProvider(2048);
        /// <summary>
        /// This is 0 until some result has been handled and 1 after that; only Finish changes it.
        /// </summary>
        private int _finished;

        public AuthDelegationPresenter(IAuthenticateRouter router, ISessionManager sessionManager, IStateManager stateManager, ISettingsInteractor settings)
        {
            _router = router;
            _sessionManager = sessionManager;
            _stateManager = stateManager;
            _settings = settings;
        }

        /// <summary>
        /// Each instance gets its own name, "signin-" plus 32 hex digits (format "N" has no
        /// hyphens), so concurrent sign-ins use different pipes.
        /// </summary>
        public string PipeName { get; } = "signin-" + Guid.NewGuid().ToString("N");

        /// <summary>
        /// This is null when there is no current session or the session has no registration code.
        /// </summary>
        public string RegistrationCode => _sessionManager.CurrentSession?.RegistrationCode?.Code;

        public void Initialise(WarpDriveAuthenticationMethod method, StartUpConfigDto startUpConfigDto)
        {
            // Only logs; the method and startup config are not kept.
            Log.Info($"Handing the sign-in to the helper process on {PipeName}");
        }

        public string GetEncryptionKey()
        {
            // With false, ToXmlString leaves out the private parameters, so only the modulus and
            // exponent are exported.
            return _keyPair.ToXmlString(false);
        }

        public Task ReceiveCredentialAsync(SecuredCredential credential)
        {
            // Finish is claimed before decrypting, so a credential that cannot be used still ends
            // the hand-off, and any later result is ignored.
            if (!Finish())
            {
                return Task.CompletedTask;
            }

            try
            {
                // Decryption runs before the checks below; if it throws, the catch handles that
                // too.
                var password = credential.DecryptPassword(_keyPair);
                // A null or empty user name or auth code counts as unusable, just like a
                // decryption failure.
                if (string.IsNullOrEmpty(credential.UserName) || string.IsNullOrEmpty(credential.AuthCode))
                {
                    throw new InvalidOperationException("the credential carries no user or auth code");
                }

                SignInCompletion.Complete(_sessionManager, _stateManager, _router, credential.UserName, password, credential.AuthCode);
            }
            catch (Exception e)
            {
                // Any exception, including one from SignInCompletion.Complete, shows the generic
                // failure to the user; only the log gets the details.
                ShowError(LocalizedStrings.SIGN_IN_FAILED, "the helper's credential is unusable: " + e);
            }

            return Task.CompletedTask;
        }

        public void ChangeRegCode()
        {
            // Only the first result may switch to the registration page.
            if (Finish())
            {
                _router.NavigateToRegisterUseCase();
            }
        }

        /// <summary>
        /// Saves the locale first, then switches the strings in use.
        /// </summary>
        public void UpdateLocale(string locale)
        {
            _settings.SaveLocale(locale);
            LocalizedStrings.LocalizationManager.SetLocale(locale);
        }

        public void UpdateProxy(ProxySettings proxySettings)
        {
            // Null settings, which the output may pass on, leave the saved proxy unchanged.
            if (proxySettings != null)
            {
                _settings.SaveProxySettings(proxySettings);
            }
        }

        public void UpdateRememberMe(bool isRememberMe)
        {
            _settings.SaveRememberMe(isRememberMe);
        }

        public void UpdateSaveRegistrationList(bool isSaveRegistrationList)
        {
            _settings.SaveIsSaveRegistrationList(isSaveRegistrationList);
        }

        public void AuthProcessExited()
        {
            // An exit after credentials or a code change has already been handled is not a
            // cancellation and is ignored.
            if (Finish())
            {
                ShowError(LocalizedStrings.SIGN_IN_CANCELLED, "the helper process ended without a result");
            }
        }

        public void AuthProcessFailed(string reason)
        {
            if (Finish())
            {
                ShowError(LocalizedStrings.SIGN_IN_HELPER_FAILED, reason);
            }
        }

        public override void Dispose()
        {
            // After this, GetEncryptionKey and decryption can no longer use the key pair.
            _keyPair.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// True for the first result only.
        /// </summary>
        private bool Finish()
        {
            // An atomic swap: if an exit and a credential arrive together, exactly one call sees 0
            // and returns true.
            return Interlocked.Exchange(ref _finished, 1) == 0;
        }

        private void ShowError(string message, string reason)
        {
            Log.Warning("Sign-in in the helper process failed: " + reason);
            // Every helper error offers both retry and a change of registration.
            _router.NavigateToErrorUseCase(new ErrorContextDto { Message = message, CanRetry = true, CanChangeRegistration = true });
        }
    }
}
