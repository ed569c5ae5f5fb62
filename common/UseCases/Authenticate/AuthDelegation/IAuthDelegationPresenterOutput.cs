using System.Threading.Tasks;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;

namespace WorkSpacesClient.Common.UseCases.Authenticate.AuthDelegation
{
    /// <summary>
    /// What the hand-off server (AuthDelegationHandler) asks of the main window while the sign-in
    /// helper process is up. Its calls come on the server's threads.
    /// </summary>
    public interface IAuthDelegationPresenterOutput : IPresenterOutputBase
    {
        Task<Point> GetWindowPosition();

        Task<WindowZLayerState> GetWindowZLayerState();

        /// <summary>
        /// The public key the helper encrypts the password with.
        /// </summary>
        Task<string> GetEncryptionKey();

        Task ReceiveCredential(SecuredCredential credential);

        void ChangeRegCode();

        void ShowUi(Point position, WindowZLayerState state);

        void HideUi();

        void UpdateLocale(string locale);

        /// <summary>
        /// May be given null.
        /// </summary>
        void UpdateProxy(ProxySettings proxySettings);

        void UpdateRememberMe(bool isRememberMe);

        void UpdateSaveRegistrationList(bool isSaveRegistrationList);
    }
}
