namespace WorkSpacesClient.Common.UseCases.CommonGateways
{
    /// <summary>
    /// Who signed in, and the auth code the sign-in service issued for it.
    /// </summary>
    public class SignInResult
    {
        public SignInResult(string userName, string authCode)
        {
            UserName = userName;
            AuthCode = authCode;
        }

        public string UserName { get; }

        public string AuthCode { get; }
    }
}
