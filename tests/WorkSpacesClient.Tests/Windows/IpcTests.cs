/*
 * Runs both ends of the sign-in pipes inside the test process. It covers the helper's exchange
 * with the main window, a raw Thrift call to the single sign-on server, and a full single sign-on
 * round trip through the presenter. Recorders stand in for presenters and outputs, with canned
 * answers keyed by method name. Each pipe or state name gets a new GUID, so repeated runs never
 * meet an existing pipe.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ServiceStandIn;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Transport.Client;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.UseCases.Authenticate.AuthDelegation;
using WorkSpacesClient.Common.UseCases.Authenticate.SSOAuthentication;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.CommonGateways;
using WorkSpacesClient.Windows.ipc;
using WorkSpacesClient.Windows.ipc.model;
using model = WorkSpacesClient.Windows.ipc.model;
using WorkSpacesClient.Windows.UseCases.Authenticate.AuthDelegation;
using WorkSpacesClient.Windows.UseCases.Authenticate.SSOAuthentication;
using WorkSpacesClient.Tests.SignIn;
using Xunit;

namespace WorkSpacesClient.Tests.Windows
{
    /// <summary>
    /// Both ends of each pipe in this process (named pipes and the anonymous pipe work on Linux).
    /// </summary>
    public class IpcTests
    {
        [Fact]
        public async Task TheHelperFollowsTheMainWindowAndItsCredentialCompletesTheSignIn()
        {
            var output = Recorder<IAuthDelegationPresenterOutput>.New();
            output.Answers["GetEncryptionKey"] = _ => Task.FromResult("public-key");
            output.Answers["GetWindowPosition"] = _ => Task.FromResult(new Point(30, 40));
            output.Answers["GetWindowZLayerState"] = _ => Task.FromResult(Common.Entity.WindowZLayerState.Minimized);
            var handler = new AuthDelegationHandler(output.Proxy);
            // The main side moves on (and stops its server) as soon as the credential arrives.
            output.Answers["ReceiveCredential"] = _ => { handler.StopServer(); return Task.CompletedTask; };
            var pipeName = "signin-test-" + Guid.NewGuid().ToString("N");
            await handler.StartServer(pipeName, "CODE");
            var cli = new CliGateway();
            // The helper learns the pipe name and the read pipe's client handle only from the
            // command line, parsed by the same gateway the real helper uses.
            cli.Parse(CliGateway.BuildAuthenticatorArguments(pipeName, handler.ReadPipeServer.ClientHandle).Split(' '));
            var client = new AuthDelegatorClient(cli);
            try
            {
                // The steps must run in this order: read the main window's position and z state,
                // report ready (the main side hides its UI), read the key, then send the
                // credential.
                var mainWindow = await client.ReceiveAppConfigAsync();
                Assert.Equal((30.0, 40.0, model.WindowZLayerState.Minimized), (mainWindow.Left, mainWindow.Top, mainWindow.State));
                await client.SendUiReadyMessageAsync();
                Assert.Contains("HideUi", output.Names);
                Assert.Equal("public-key", await client.ReceiveEncryptionKeyAsync());
                await client.SendCredentialsAsync(new SecuredCredential { UserName = "user", AuthCode = "code" },
                    new AppConfig { Left = 10, Top = 20, ProxyConfig = new ProxyConfig() });
            }
            finally
            {
                client.Disconnect();
                // The answer to ReceiveCredential may already have stopped the server. Stopping it
                // here also covers a failure before the credential arrives.
                handler.StopServer();
            }

            var credential = (SecuredCredential)output.Last("ReceiveCredential")[0];
            Assert.Equal(("user", "code"), (credential.UserName, credential.AuthCode));
            Assert.Equal("ShowUi", output.Names.Last());
        }

        [Fact]
        public async Task TheSingleSignOnResultIsTakenOnceFromThePipeNamedAfterTheState()
        {
            var presenter = Recorder<ISSOAuthenticationPresenterInput>.New();
            var state = "sso-test-" + Guid.NewGuid().ToString("N");
            // InlineContext runs any callback posted to it at once on the posting thread instead
            // of waiting for a message loop.
            var handler = new SSOAuthenticationIpcHandler(presenter.Proxy, new InlineContext());
            await handler.StartServer(state);
            try
            {
                using (var transport = new TBufferedTransport(new TNamedPipeTransport(state, new TConfiguration())))
                {
                    var client = new SSOAuthenticationService.Client(new TBinaryProtocol(transport));
                    await client.OpenTransportAsync();
                    var details = new SSOAuthenticationDetails { AuthState = state, AuthCode = "code" };
                    Assert.Equal(SSOAuthenticationServerState.AuthFinished, await client.SendAuthenticationDetailsAsync(details));
                    // The same details sent twice must reach the presenter only once, which the
                    // Assert.Single below checks.
                    await client.SendAuthenticationDetailsAsync(details);
                }
            }
            finally
            {
                handler.StopServer();
            }

            Assert.Equal(new object[] { state, "code" }, presenter.Last("CompleteUseCaseAsync"));
            Assert.Single(presenter.Calls);
        }

        [Fact]
        public async Task ASingleSignOnCallbackStartSignsInTheWaitingPage()
        {
            var world = new SignInWorld("SSO");
            var presenter = new SSOAuthenticationPresenter(world.Router.Proxy, world.Sessions, world.States, world.SignIn, world.Cobranding, world.Timers);
            var output = Recorder<ISSOAuthenticationPresenterOutput>.New();
            SSOAuthenticationIpcHandler server = null;
            Task listening = null;
            // As the page's view model: each sign-in address gets a server on the pipe named after its state.
            output.Answers["SetSignInUrl"] = args =>
            {
                server = new SSOAuthenticationIpcHandler(presenter, new InlineContext());
                // The task is kept so the browser step can wait until this server listens.
                listening = server.StartServer(SignInCallback.ReadQuery(new Uri((string)args[0]))["state"]);
                return null;
            };
            output.Answers["CleanAuthResources"] = _ => { server?.StopServer(); return null; };
            presenter.SetPresenterOutput(output.Proxy);
            await presenter.BeginUseCase();
            var firstSignIn = SignInCallback.ReadQuery(new Uri((string)output.Last("SetSignInUrl")[0]));
            // Acts as the browser returning: it builds the callback address from redirect_uri,
            // state and the escaped code, parses it as the startup command line would, and sends
            // the result over the pipe.
            async Task BrowserReturns(IDictionary<string, string> signIn, string code)
            {
                await listening;
                var start = new[] { $"{signIn["redirect_uri"]}?state={signIn["state"]}&code={Uri.EscapeDataString(code)}" };
                Assert.True(CliGateway.TryReadSsoCallback(start, out var state, out var authCode));
                await SSOAuthenticationClient.SendAsync(state, authCode);
            }

            await BrowserReturns(firstSignIn, "a-code-nobody-issued");
            Assert.Equal(LocalizedStrings.SIGN_IN_REFUSED, output.Last("AuthFailed")[0]);
            presenter.Retry();
            var code = AuthCodes.Issue(SignInWorld.GoodUser);
            // The valid code sent with the first page's state must not complete sign-in; only the
            // latest address's state does.
            await BrowserReturns(firstSignIn, code);
            Assert.Empty(world.Router.Calls);
            await BrowserReturns(SignInCallback.ReadQuery(new Uri((string)output.Last("SetSignInUrl")[0])), code);

            // Exactly one navigation happens, and the session caches the user the code was issued
            // for.
            Assert.Equal("NavigateToAuthenticationCompleteUseCase", Assert.Single(world.Router.Calls).Name);
            Assert.Equal(SignInWorld.GoodUser, world.Session.CachedUsername);
        }

        private class InlineContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => d(state);
        }
    }
}
