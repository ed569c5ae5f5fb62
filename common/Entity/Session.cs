using System.Collections.Generic;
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

        /// <summary>
        /// True once a sign-in has left a user and an auth code (the password is absent for single
        /// sign-on and device sign-in).
        /// </summary>
        public bool HasCredentials => CachedUsername != null && CachedAuthCode != null;

        public void CacheCredentials(string userName, SecureString password, string authCode)
        {
            CachedUsername = userName;
            CachedPassword = password;
            CachedAuthCode = authCode;
        }

        public void ClearCredentials()
        {
            CacheCredentials(null, null, null);
        }

        /// <summary>
        /// The ids of the streaming sessions opened to the desktop in this sign-in session.
        /// </summary>
        public List<string> SessionIds { get; } = new List<string>();
    }
}
