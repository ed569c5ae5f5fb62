using System.Security;

namespace WorkSpacesClient.Common.Entity
{
    /// <summary>
    /// The current sign-in session: the registration it belongs to and the credentials cached
    /// for reconnecting.
    /// </summary>
    public class Session
    {
        public Registration RegistrationCode { get; set; }

        public string CachedUsername { get; set; }

        public SecureString CachedPassword { get; set; }

        public string CachedAuthCode { get; set; }
    }
}
