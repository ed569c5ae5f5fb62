using System.Security;
using System.Threading.Tasks;
using WorkSpacesClient.Common.Entity;

namespace WorkSpacesClient.Common.UseCases.CommonGateways
{
    /// <summary>
    /// The sign-in service of a registration's directory. A sign-in that succeeds answers an auth
    /// code, which the broker accepts when the workspace is prepared.
    /// </summary>
    public interface ISignInGateway
    {
        /// <summary>
        /// The absolute address of the sign-in page. When the user is done, the page sends the
        /// browser to <see cref="SignInCallback.Url"/> with the result in the query.
        /// </summary>
        string GetLoginUrl(Registration registration);

        /// <summary>
        /// Whether the directory lets users choose "keep me logged in".
        /// </summary>
        bool IsRememberMeAllowed(Registration registration);

        /// <summary>
        /// The absolute address that starts single sign-on in the system browser; its query
        /// carries state=<paramref name="state"/>. When the user is done, the browser opens
        /// <see cref="CliGateway.SsoCallbackUrl"/> with the state and a code in the query.
        /// </summary>
        string GetSsoSignInUrl(Registration registration, string state);

        /// <summary>
        /// Checks the user's name and password; null when they are refused.
        /// </summary>
        Task<SignInResult> SignInAsync(Registration registration, string userName, SecureString password);

        /// <summary>
        /// Redeems the code a single sign-on delivered; null when it is refused.
        /// </summary>
        Task<SignInResult> RedeemSsoCodeAsync(Registration registration, string ssoCode);

        /// <summary>
        /// Signs in the user this device is enrolled for; null when the device is not enrolled.
        /// </summary>
        Task<SignInResult> SignInDeviceAsync(Registration registration, string deviceId);
    }
}
