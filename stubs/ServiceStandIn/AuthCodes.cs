// Stand-in for the outside services: the auth codes the sign-in stand-in issues, which the broker
// stand-in accepts and no others. A code carries its user and a signature made with the
// stand-in's signing key (Data/users.json), so a code issued in the sign-in helper process is
// known in the main process too.
using System;
using System.Security.Cryptography;
using System.Text;

namespace ServiceStandIn
{
    public static class AuthCodes
    {
        private static readonly byte[] SigningKey = Encoding.UTF8.GetBytes(StandInData.Load<SigningData>("users").CodeSigningKey);

        public static string Issue(string userName)
        {
            var payload = Convert.ToBase64String(Encoding.UTF8.GetBytes(userName)) + "." + Guid.NewGuid().ToString("N");
            return payload + "." + Sign(payload);
        }

        /// <summary>
        /// The user the code was issued to, or null for a code this stand-in never issued.
        /// </summary>
        public static string UserOf(string authCode)
        {
            var signatureStart = authCode?.LastIndexOf('.') ?? -1;
            if (signatureStart < 0 || Sign(authCode.Substring(0, signatureStart)) != authCode.Substring(signatureStart + 1))
            {
                return null;
            }

            return Encoding.UTF8.GetString(Convert.FromBase64String(authCode.Substring(0, authCode.IndexOf('.'))));
        }

        private static string Sign(string payload)
        {
            using (var hmac = new HMACSHA256(SigningKey))
            {
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(payload)));
            }
        }

        private class SigningData
        {
            public string CodeSigningKey { get; set; }
        }
    }
}
