using System.Security;

namespace WorkSpacesClient.Common.UseCases.Authenticate
{
    /// <summary>
    /// The credentials of a sign-in that succeeded, handed to the pre-session page.
    /// </summary>
    public class WarpdriveSuccessAuthCredentials
    {
        public WarpdriveSuccessAuthCredentials(string userName, SecureString password, string authCode)
        {
            UserName = userName;
            Password = password;
            AuthCode = authCode;
        }

        public string UserName { get; }

        public SecureString Password { get; }

        public string AuthCode { get; }
    }
}
