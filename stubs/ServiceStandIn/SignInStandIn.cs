// Stand-in for the sign-in service: its pages' addresses come from Data/users.json, and it
// accepts only the user names and passwords (and enrolled devices) listed there. Nothing serves
// the pages here; a page that signs a user in sends the browser to SignInCallback.Url with the
// user's name and password in the query; the single sign-on page returns to CliGateway.SsoCallbackUrl
// with the sign-in's state and an auth code. Each accepted sign-in gets an auth code from AuthCodes,
// the codes the broker stand-in accepts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security;
using System.Threading.Tasks;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.UseCases.CommonGateways;

namespace ServiceStandIn
{
    public class SignInStandIn : ISignInGateway
    {
        private readonly SignInData _data = StandInData.Load<SignInData>("users");

        public string GetLoginUrl(Registration registration)
        {
            return $"{_data.LoginPageUrl}?registration={Uri.EscapeDataString(registration.Code)}&redirect_uri={Uri.EscapeDataString(SignInCallback.Url)}";
        }

        public bool IsRememberMeAllowed(Registration registration)
        {
            return _data.RememberMeAllowed;
        }

        public string GetSsoSignInUrl(Registration registration, string state)
        {
            return $"{_data.SsoPageUrl}?registration={Uri.EscapeDataString(registration.Code)}&state={Uri.EscapeDataString(state)}&redirect_uri={Uri.EscapeDataString(CliGateway.SsoCallbackUrl)}";
        }

        public Task<SignInResult> SignInAsync(Registration registration, string userName, SecureString password)
        {
            var plain = password == null ? null : new NetworkCredential(string.Empty, password).Password;
            var user = _data.Users.FirstOrDefault(u => string.Equals(u.UserName, userName, StringComparison.OrdinalIgnoreCase) && u.Password == plain);
            return Task.FromResult(Issue(user));
        }

        /// <summary>
        /// The single sign-on page answers an auth code of one of the data file's users.
        /// </summary>
        public Task<SignInResult> RedeemSsoCodeAsync(Registration registration, string ssoCode)
        {
            var user = _data.Users.FirstOrDefault(u => u.UserName == AuthCodes.UserOf(ssoCode));
            return Task.FromResult(user == null ? null : new SignInResult(user.UserName, ssoCode));
        }

        public Task<SignInResult> SignInDeviceAsync(Registration registration, string deviceId)
        {
            var user = _data.Users.FirstOrDefault(u => deviceId != null && u.DeviceIds.Contains(deviceId, StringComparer.OrdinalIgnoreCase));
            return Task.FromResult(Issue(user));
        }

        private static SignInResult Issue(SignInUser user)
        {
            return user == null ? null : new SignInResult(user.UserName, AuthCodes.Issue(user.UserName));
        }

        private class SignInData
        {
            public string LoginPageUrl { get; set; }

            public string SsoPageUrl { get; set; }

            public bool RememberMeAllowed { get; set; }

            public List<SignInUser> Users { get; set; } = new List<SignInUser>();
        }

        private class SignInUser
        {
            public string UserName { get; set; }

            public string Password { get; set; }

            public List<string> DeviceIds { get; set; } = new List<string>();
        }
    }
}
