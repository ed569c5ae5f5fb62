using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace WorkSpacesClient.Common.Entity
{
    /// <summary>
    /// Sign-in credentials handed from the sign-in helper process to the main process. The
    /// password travels encrypted with the main process's RSA public key (XML form), so only
    /// that process can read it.
    /// </summary>
    public class SecuredCredential
    {
        public string UserName { get; set; }

        public string Domain { get; set; }

        public string EncryptedPassword { get; set; }

        public string CertificateThumbprint { get; set; }

        public string AuthCode { get; set; }

        public static SecuredCredential CreateFromPlainTextCredentials(string userName, string domain, SecureString password, string certificateThumbprint, string authCode, string publicKey)
        {
            string encryptedPassword = null;
            if (password != null && password.Length > 0)
            {
                using (var rsa = RSA.Create())
                {
                    rsa.FromXmlString(publicKey);
                    encryptedPassword = Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(ToPlainText(password)), RSAEncryptionPadding.OaepSHA1));
                }
            }

            return new SecuredCredential
            {
                UserName = userName,
                Domain = domain,
                EncryptedPassword = encryptedPassword,
                CertificateThumbprint = certificateThumbprint,
                AuthCode = authCode
            };
        }

        /// <summary>
        /// The password, decrypted with the private key whose public part encrypted it; null when
        /// no password was sent.
        /// </summary>
        public SecureString DecryptPassword(RSA privateKey)
        {
            if (EncryptedPassword == null)
            {
                return null;
            }

            var plain = Encoding.UTF8.GetString(privateKey.Decrypt(Convert.FromBase64String(EncryptedPassword), RSAEncryptionPadding.OaepSHA1));
            var password = new SecureString();
            foreach (var c in plain)
            {
                password.AppendChar(c);
            }

            password.MakeReadOnly();
            return password;
        }

        private static string ToPlainText(SecureString secureString)
        {
            var pointer = Marshal.SecureStringToGlobalAllocUnicode(secureString);
            try
            {
                return Marshal.PtrToStringUni(pointer);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(pointer);
            }
        }
    }
}
