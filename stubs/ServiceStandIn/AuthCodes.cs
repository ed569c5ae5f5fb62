// Stand-in for the outside services: the auth codes the sign-in stand-in has issued, which the
// broker stand-in accepts and no others.
using System;
using System.Collections.Concurrent;

namespace ServiceStandIn
{
    public static class AuthCodes
    {
        private static readonly ConcurrentDictionary<string, string> UsersByCode = new ConcurrentDictionary<string, string>();

        public static string Issue(string userName)
        {
            var code = Guid.NewGuid().ToString("N");
            UsersByCode[code] = userName;
            return code;
        }

        /// <summary>
        /// The user the code was issued to, or null for a code this stand-in never issued.
        /// </summary>
        public static string UserOf(string authCode)
        {
            return authCode != null && UsersByCode.TryGetValue(authCode, out var user) ? user : null;
        }
    }
}
