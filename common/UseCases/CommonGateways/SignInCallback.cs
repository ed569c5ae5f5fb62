using System;
using System.Collections.Generic;

namespace WorkSpacesClient.Common.UseCases.CommonGateways
{
    /// <summary>
    /// Where a sign-in page sends the browser when it is done. The Windows browsers cancel every
    /// navigation to this host before it loads; the result travels in the query.
    /// </summary>
    public static class SignInCallback
    {
        public const string Host = "login-callback.example";

        public const string Url = "https://" + Host + "/signin";

        public const string UserNameParameter = "username";

        public const string PasswordParameter = "password";

        /// <summary>
        /// Set instead of the credentials when the user or the page gave up.
        /// </summary>
        public const string ErrorParameter = "error";

        public static bool Matches(Uri uri)
        {
            return uri != null && uri.IsAbsoluteUri && string.Equals(uri.Host, Host, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The query's parameters, unescaped; a repeated name keeps its first value.
        /// </summary>
        public static IDictionary<string, string> ReadQuery(Uri uri)
        {
            var parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in uri.Query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = pair.Split(new[] { '=' }, 2);
                var name = Unescape(parts[0]);
                if (!parameters.ContainsKey(name))
                {
                    parameters[name] = parts.Length > 1 ? Unescape(parts[1]) : string.Empty;
                }
            }

            return parameters;
        }

        private static string Unescape(string value)
        {
            return Uri.UnescapeDataString(value.Replace('+', ' '));
        }
    }
}
