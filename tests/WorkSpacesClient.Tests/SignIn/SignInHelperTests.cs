/*
 * Tests the sign-in pieces that surround the separate authentication helper process, and the
 * smart-card PIN page. One test hands the delegation presenter a credential as the helper would,
 * then checks that it is cached and sign-in completes, and that a helper ending without
 * credentials leads to a retryable error. Another checks that the begin-authenticator presenter
 * restores the saved registration and opens the web sign-in page with the helper's configuration.
 * The last drives the PIN presenter through an empty PIN, a real PIN and a registration change.
 */
using System.Net;
using System.Threading.Tasks;
using ServiceStandIn;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.UseCases.Authenticate.AuthDelegation;
using WorkSpacesClient.Common.UseCases.BeginAuthenticatorUseCase;
using WorkSpacesClient.Common.UseCases.CommonGateways;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase.SettingPersistenceUseCase;
using WorkSpacesClient.Common.UseCases.SmartCardPinUseCase;
using WorkSpacesClient.Common.UseCases.StartupUseCase;
using Xunit;

namespace WorkSpacesClient.Tests.SignIn
{
    public class SignInHelperTests
    {
        [Fact]
        public async Task CredentialsFromTheHelperProcessSignInAndItsEndWithoutThemShowsTheError()
        {
            var world = new SignInWorld("WarpDrive");
            var presenter = new AuthDelegationPresenter(world.Router.Proxy, world.Sessions, world.States, world.Settings);
            var code = AuthCodes.Issue(SignInWorld.GoodUser);
            var password = new NetworkCredential(string.Empty, SignInWorld.GoodPassword).SecurePassword;

            // The credential is built with the presenter's own encryption key, so the presenter
            // can read it back into the session.
            await presenter.ReceiveCredentialAsync(SecuredCredential.CreateFromPlainTextCredentials(SignInWorld.GoodUser, null, password, null, code, presenter.GetEncryptionKey()));
            // The exit comes after the credential, and the test expects it to add no error
            // navigation: the router records exactly one call.
            presenter.AuthProcessExited();

            Assert.Equal("NavigateToAuthenticationCompleteUseCase", Assert.Single(world.Router.Calls).Name);
            Assert.Equal(SignInWorld.GoodPassword, new NetworkCredential(string.Empty, world.Session.CachedPassword).Password);
            Assert.Equal(code, world.Session.CachedAuthCode);

            // A fresh world whose helper exits before any credential arrives; the error it shows
            // must allow a retry.
            var cancelled = new SignInWorld("WarpDrive");
            new AuthDelegationPresenter(cancelled.Router.Proxy, cancelled.Sessions, cancelled.States, cancelled.Settings).AuthProcessExited();
            Assert.True(((ErrorContextDto)cancelled.Router.Last("NavigateToErrorUseCase")[0]).CanRetry);
        }

        [Fact]
        public async Task TheHelperProcessStartsOnTheWebSignInPageInHelperMode()
        {
            // Clearing the session makes the presenter rebuild it from the registration saved in
            // settings.
            var world = new SignInWorld { Sessions = { CurrentSession = null } };
            world.Settings.SaveCurrentRegistration(new RegistrationPersistenceDto { RegistrationCode = "SAVED+CODE" });
            var gateway = Recorder<IRegistrationGateway>.New();
            // The gateway returns a registration for whatever code it is asked about, so the
            // restored code can be checked in the session.
            gateway.Answers["GetRegistrationAsync"] = a => Task.FromResult(new Registration { Code = (string)a[0] });
            var config = new AuthProcessConfig();
            var presenter = new BeginAuthenticatorPresenter(world.Router.Proxy, world.Sessions, world.Settings, gateway.Proxy, world.Cobranding) { StartUpConfigDto = config };
            presenter.SetPresenterOutput(Recorder<IBeginAuthenticatorPresenterOutput>.New().Proxy);

            await presenter.BeginUseCase();

            // The helper's config object must reach the web sign-in navigation unchanged, as its
            // second argument.
            Assert.Same(config, world.Router.Last("NavigateToWarpDrive")[1]);
            Assert.Equal("SAVED+CODE", world.Session.RegistrationCode.Code);
        }

        [Fact]
        public void APinIsSubmittedWithTheAllocatedResourceAndChangingRegistrationRoutesBack()
        {
            var world = new SignInWorld();
            var router = Recorder<ISmartCardPinRouter>.New();
            var presenter = new SmartCardPinPresenter(router.Proxy, world.Cobranding, world.Sessions);
            presenter.SetPresenterOutput(Recorder<ISmartCardPinPresenterOutput>.New().Proxy);
            var resource = new BrokerAllocateResourceResponseDto();
            presenter.SetAllocatedResource(resource);
            var pin = new NetworkCredential(string.Empty, "123456").SecurePassword;

            // A null PIN is expected not to navigate; only the second call, with a real PIN,
            // reaches the streaming route.
            presenter.EnteredPin(null);
            presenter.EnteredPin(pin);
            presenter.NavigateToRegisterUseCase();

            // The streaming route receives the allocated resource and the PIN, in that order.
            Assert.Equal(new object[] { resource, pin }, Assert.Single(router.Calls, c => c.Name == "NavigateToStreamingUseCase").Args);
            // Changing registration routes back exactly once.
            Assert.Equal(1, router.Count("NavigateToRegisterUsecase"));
        }
    }
}
