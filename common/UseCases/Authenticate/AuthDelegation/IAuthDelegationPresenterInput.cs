using System.Threading.Tasks;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;

namespace WorkSpacesClient.Common.UseCases.Authenticate.AuthDelegation
{
    /// <summary>
    /// The main process's side of a sign-in handed to the helper process. The view model starts
    /// the hand-off server on PipeName, starts the helper with it, and passes on what the server
    /// and the helper process report.
    /// </summary>
    public interface IAuthDelegationPresenterInput : IPresenterInputBase
    {
        string PipeName { get; }

        string RegistrationCode { get; }

        /// <summary>
        /// This sign-in's public key (RSA, XML form).
        /// </summary>
        string GetEncryptionKey();

        /// <summary>
        /// The helper signed in: the session takes the credentials and the workspace is prepared.
        /// </summary>
        Task ReceiveCredentialAsync(SecuredCredential credential);

        void ChangeRegCode();

        void UpdateLocale(string locale);

        void UpdateProxy(ProxySettings proxySettings);

        void UpdateRememberMe(bool isRememberMe);

        void UpdateSaveRegistrationList(bool isSaveRegistrationList);

        /// <summary>
        /// The helper process ended; without a result before, the sign-in was cancelled.
        /// </summary>
        void AuthProcessExited();

        /// <summary>
        /// The helper could not be started, or the hand-off broke.
        /// </summary>
        void AuthProcessFailed(string reason);
    }
}
