using System.Security;
using System.Security.Cryptography;
using Newtonsoft.Json;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;
using Xunit;

namespace WorkSpacesClient.Tests.Foundation
{
    public class EntityTests
    {
        [Fact]
        public void EnumNamesThatMeanTheSameCompareEqual()
        {
            Assert.Equal(ProxyType.NoProxy, ProxyType.Disabled);
            Assert.Equal(ProxyType.NoProxy, ProxyType.NONE);
            Assert.Equal(ProxyType.SystemProxy, ProxyType.System);
            Assert.Equal(ProxyType.SystemProxy, ProxyType.SYSTEM);
            Assert.Equal(ProxyType.CustomProxy, ProxyType.Custom);
            Assert.NotEqual(ProxyType.SystemProxy, ProxyType.CustomProxy);

            Assert.Equal(WindowZLayerState.Background, WindowZLayerState.Bottom);
            Assert.Equal(WindowZLayerState.Background, WindowZLayerState.FocusInOtherProcess);
            Assert.Equal(WindowZLayerState.Foreground, WindowZLayerState.Top);
            Assert.Equal(WindowZLayerState.Foreground, WindowZLayerState.FocusInThisProcess);
            Assert.NotEqual(WindowZLayerState.Minimized, WindowZLayerState.Background);
        }

        [Fact]
        public void OnlyTheHolderOfThePrivateKeyReadsTheSentPassword()
        {
            using var mainProcessKey = RSA.Create();
            var password = new SecureString();
            foreach (var c in "s3cret!")
            {
                password.AppendChar(c);
            }

            var sent = SecuredCredential.CreateFromPlainTextCredentials("alice", "corp", password, null, "auth-1", mainProcessKey.ToXmlString(false));
            var json = JsonConvert.SerializeObject(sent);
            var received = JsonConvert.DeserializeObject<SecuredCredential>(json);

            Assert.DoesNotContain("s3cret!", json);
            Assert.Equal("alice", received.UserName);
            Assert.Equal("auth-1", received.AuthCode);
            Assert.Equal("s3cret!", new System.Net.NetworkCredential(string.Empty, received.DecryptPassword(mainProcessKey)).Password);
            using var otherKey = RSA.Create();
            Assert.ThrowsAny<CryptographicException>(() => received.DecryptPassword(otherKey));
        }
    }
}
