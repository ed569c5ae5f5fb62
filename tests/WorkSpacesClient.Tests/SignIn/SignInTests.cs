/*
 * Tests the main-process sign-in flow, from restoring a saved registration through the web, single
 * sign-on and reconnect pages to the error page. Helpers build a pre-session presenter whose
 * router forwards the chosen authentication methods to a real authenticate manager, and a web
 * sign-in presenter that has already started loading its page. Each test then drives a presenter
 * and reads the navigations recorded on the world's router, the session's cached credentials and
 * the authenticated state. Callback URLs carrying a username and password simulate the web page's
 * answer, and codes issued for the good user stand for a successful sign-in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using ServiceStandIn;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.Authenticate;
using WorkSpacesClient.Common.UseCases.Authenticate.Reauthenticate;
using WorkSpacesClient.Common.UseCases.Authenticate.Reconnect;
using WorkSpacesClient.Common.UseCases.Authenticate.SSOAuthentication;
using WorkSpacesClient.Common.UseCases.Authenticate.WarpDriveAuthentication;
using WorkSpacesClient.Common.UseCases.BeginPreSessionUseCase;
using WorkSpacesClient.Common.UseCases.CommonGateways;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase.SettingPersistenceUseCase;
using WorkSpacesClient.Common.UseCases.StartupUseCase;
using Xunit;

namespace WorkSpacesClient.Tests.SignIn
{
    public class SignInTests
    {
        /// <summary>
        /// Builds the URL the web page navigates to after a sign-in attempt; for example, "guess"
        /// gives the callback address with the good user as username and password=guess.
        /// </summary>
        private static Uri Callback(string password) => new Uri($"{SignInCallback.Url}?username={SignInWorld.GoodUser}&password={password}");

        /// <summary>
        /// Joined as BeginPreSessionRouter joins it: the methods go to the manager.
        /// </summary>
        private static (BeginPreSessionPresenter, Recorder<IBeginPreSessionRouter>) PreSession(SignInWorld world, Func<string, Registration> registrations = null)
        {
            var manager = new AuthenticateManager(world.Router.Proxy);
            var router = Recorder<IBeginPreSessionRouter>.New();
            // The manager picks a page and navigates the world's router, so the chosen sign-in
            // page, or an error when no method is usable, shows up on world.Router, while the
            // presenter's other routes stay on this recorder.
            router.Answers["NavigateToAuthenticationUseCase"] = a => { manager.ProceedTo((IEnumerable<BaseAuthenticationMethod>)a[0], (StartUpConfigDto)a[1]); return null; };
            var gateway = Recorder<IRegistrationGateway>.New();
            // With no registrations function given, the gateway must not be asked, because the
            // lambda would call null.
            gateway.Answers["GetRegistrationAsync"] = a => Task.FromResult(registrations((string)a[0]));
            var presenter = new BeginPreSessionPresenter(router.Proxy, manager, world.Sessions, world.States, world.Settings, gateway.Proxy, world.Cobranding);
            presenter.SetPresenterOutput(Recorder<IBeginPreSessionPresenterOutput>.New().Proxy);
            return (presenter, router);
        }

        /// <summary>
        /// Returns a web sign-in presenter for the WarpDrive method under the given config, already
        /// begun, so the page has been asked to load before the test acts.
        /// </summary>
        private static (WarpDriveAuthenticationPresenter, Recorder<IWarpDriveAuthenticationPresenterOutput>) WebPage(SignInWorld world, StartUpConfigDto config)
        {
            var presenter = new WarpDriveAuthenticationPresenter(world.Router.Proxy, world.Sessions, world.States, world.Settings, world.SignIn,
                world.Cobranding, world.Device.Proxy, world.Timers);
            var output = Recorder<IWarpDriveAuthenticationPresenterOutput>.New();
            presenter.SetPresenterOutput(output.Proxy);
            // Method and config are given before BeginUseCase starts the page.
            presenter.Initialise(new WarpDriveAuthenticationMethod(), config);
            presenter.BeginUseCase();
            return (presenter, output);
        }

        [Fact]
        public async Task PreSessionRestoresTheSavedRegistrationAndOpensThePageOfItsSignInMethod()
        {
            // Each case pairs a registration's comma-separated methods with the page the test
            // expects: "SSO,WarpDrive" opens SSO, a method named Smoke is passed over in favour of
            // WarpDrive, and Smoke on its own ends on the error page.
            foreach (var (methods, page) in new[]
            {
                ("WarpDrive", "NavigateToWarpDrive"), ("SSO,WarpDrive", "NavigateToSSO"), ("DeviceAuth", "NavigateToDeviceAuth"),
                ("Smoke,WarpDrive", "NavigateToWarpDrive"), ("Smoke", "NavigateToErrorUseCase")
            })
            {
                var world = new SignInWorld { Sessions = { CurrentSession = null } };
                world.Settings.SaveCurrentRegistration(new RegistrationPersistenceDto { RegistrationCode = "SAVED+CODE" });
                // The gateway builds the registration from whatever code it is asked for, so the
                // saved code reaches the session.
                var (presenter, _) = PreSession(world, code => new Registration { Code = code, AuthenticationMethods = methods.Split(',').ToList() });
                await presenter.BeginUseCase();

                Assert.Equal("SAVED+CODE", world.Session.RegistrationCode.Code);
                Assert.Equal(page, Assert.Single(world.Router.Calls).Name);
            }

            // Two more cases share one world: with nothing saved the presenter routes to
            // registration, and once a code is saved that the gateway returns null for, it routes
            // to the error page; both go through the presenter's own router, not world.Router.
            var gone = new SignInWorld { Sessions = { CurrentSession = null } };
            var (nothingSaved, router) = PreSession(gone);
            await nothingSaved.BeginUseCase();
            gone.Settings.SaveCurrentRegistration(new RegistrationPersistenceDto { RegistrationCode = "GONE" });
            var (unknown, unknownRouter) = PreSession(gone, _ => null);
            await unknown.BeginUseCase();
            Assert.Equal(new[] { "NavigateToRegisterUseCase", "NavigateToErrorUseCase" }, router.Calls.Concat(unknownRouter.Calls).Select(c => c.Name));
        }

        [Fact]
        public void CompletedWebSignInReachesPrepareWorkspaceWithTheCredentialsAndARefusedOneShowsTheError()
        {
            var world = new SignInWorld("WarpDrive");
            var (presenter, output) = WebPage(world, new StartUpConfigDto());
            // The URL the page was told to load; navigating to it must be allowed.
            var loginUrl = new Uri((string)output.Last("LoadUrl")[0]);
            // The legal banner is built from the asset path given to the output as the second
            // argument of its cobranding call, and must refer to the legal text stylesheet.
            Assert.Contains("legalTextStyles.css", presenter.CreateLegalBannerHtmlString("Terms", false, (string)output.Last("SetCobrandingAssets")[1]));

            Assert.False(presenter.ShouldStopNavigating(loginUrl));
            // A callback URL is intercepted whatever password it carries.
            Assert.True(presenter.ShouldStopNavigating(Callback("guess")));
            presenter.WebPageNavigating(Callback("guess"));
            // A refused password shows the refusal text on the page and navigates nowhere.
            Assert.Equal(LocalizedStrings.SIGN_IN_REFUSED, output.Last("AuthFailed")[0]);
            Assert.Empty(world.Router.Calls);

            // The good password completes sign-in: one navigation, the password cached in the
            // session, an auth code issued for the good user and the authenticated state set.
            presenter.WebPageNavigating(Callback(SignInWorld.GoodPassword));

            Assert.Equal("NavigateToAuthenticationCompleteUseCase", Assert.Single(world.Router.Calls).Name);
            Assert.Equal(SignInWorld.GoodPassword, new NetworkCredential(string.Empty, world.Session.CachedPassword).Password);
            Assert.Equal(SignInWorld.GoodUser, AuthCodes.UserOf(world.Session.CachedAuthCode));
            Assert.True(world.IsAuthenticated);
        }

        [Fact]
        public void InTheHelperProcessTheWebSignInHandsItsResultToTheMainProcess()
        {
            var world = new SignInWorld("WarpDrive");
            // An AuthProcessConfig puts the presenter in helper-process mode.
            var (presenter, output) = WebPage(world, new AuthProcessConfig());

            presenter.WebPageNavigating(Callback(SignInWorld.GoodPassword));
            presenter.SelectRegistrationCode();

            // In helper mode the result goes to the output, to be passed to the main process, and
            // not to the router; the fourth argument is the auth code.
            var handedOn = output.Last("DelegateAuthenticationFromAuthProcess");
            Assert.Equal(SignInWorld.GoodUser, AuthCodes.UserOf((string)handedOn[3]));
            // Choosing a registration code is handed on too, once.
            Assert.Equal(1, output.Count("DelegateTransitionToRegistrationPage"));
            Assert.Empty(world.Router.Calls);
        }

        [Fact]
        public void RetryAfterAPageLoadTimeOutLoadsThePageAgain()
        {
            var world = new SignInWorld("WarpDrive");
            var (presenter, output) = WebPage(world, new StartUpConfigDto());

            // Firing the load timer before the page answers raises the time-out.
            world.Timers.FireAll();
            presenter.NavigateToPageLoadedTimeOutErrorPage();
            Assert.Equal(LocalizedStrings.SIGN_IN_PAGE_TIMED_OUT, output.Last("AuthFailed")[0]);
            // Retry asks the page to load again, making two load requests in all.
            presenter.Retry();
            Assert.Equal(2, output.Count("LoadUrl"));

            // Once the page answers, its time-out no longer fires.
            presenter.ShouldStopNavigating(new Uri((string)output.Last("LoadUrl")[0]));
            world.Timers.FireAll();
            // Only the time-out from before the retry is shown; the second FireAll adds none.
            Assert.Equal(1, output.Count("ShowTimeOutError"));
        }

        [Fact]
        public async Task TheCodeOfASingleSignOnCallbackCompletesTheSignIn()
        {
            var world = new SignInWorld("SSO");
            // Single sign-on begins by publishing a sign-in URL whose state query value the
            // callback must carry back.
            var presenter = new SSOAuthenticationPresenter(world.Router.Proxy, world.Sessions, world.States, world.SignIn, world.Cobranding, world.Timers);
            var output = Recorder<ISSOAuthenticationPresenterOutput>.New();
            presenter.SetPresenterOutput(output.Proxy);
            await presenter.BeginUseCase();
            // Reads the state from the most recent sign-in URL, so it follows any URL set again by
            // Retry.
            string State() => SignInCallback.ReadQuery(new Uri((string)output.Last("SetSignInUrl")[0]))["state"];
            var code = AuthCodes.Issue(SignInWorld.GoodUser);

            // A callback whose state does not match is ignored without navigating.
            await presenter.CompleteUseCaseAsync("another-sign-in", code);
            Assert.Empty(world.Router.Calls);
            presenter.Retry();
            // A matching state with a code AuthCodes did not issue is refused on the page.
            await presenter.CompleteUseCaseAsync(State(), "forged");
            Assert.Equal(LocalizedStrings.SIGN_IN_REFUSED, output.Last("AuthFailed")[0]);
            presenter.Retry();
            // Only a matching state with an issued code completes the sign-in and caches that
            // code.
            await presenter.CompleteUseCaseAsync(State(), code);

            Assert.Equal("NavigateToAuthenticationCompleteUseCase", Assert.Single(world.Router.Calls).Name);
            Assert.Equal(code, world.Session.CachedAuthCode);
        }

        [Fact]
        public async Task AfterASessionEndedReauthenticationSignsInAgainAndReconnects()
        {
            var world = new SignInWorld("WarpDrive");
            // Credentials cached from an earlier session, with "used" as the old auth code.
            world.Session.CacheCredentials(SignInWorld.GoodUser, new NetworkCredential(string.Empty, SignInWorld.GoodPassword).SecurePassword, "used");
            var reauthenticate = new ReauthenticatePresenter(world.Router.Proxy, world.Sessions, world.SignIn);
            reauthenticate.SetPresenterOutput(Recorder<IReauthenticatePresenterOutput>.New().Proxy);
            // Reauthenticate signs in again with the cached credentials and passes the result to
            // the pre-session route; the test feeds that route's first argument to the pre-session
            // presenter.
            await reauthenticate.BeginUseCase();
            var (preSession, _) = PreSession(world);
            preSession.SetWarpDriveAuthInfo((WarpdriveSuccessAuthCredentials)world.Router.Last("NavigateToBeginPreSessionUseCase")[0]);
            await preSession.BeginUseCase();
            // With WarpDrive credentials already in hand, pre-session routes to reconnect instead
            // of a sign-in page.
            Assert.IsType<ReconnectAuthenticationMethod>(world.Router.Last("NavigateToReconnect")[0]);

            // Opened as PrepareWorkspaceRouter opens it, without Initialise.
            var reconnect = new ReconnectPresenter(world.Router.Proxy, world.Sessions);
            reconnect.SetPresenterOutput(Recorder<IReconnectPresenterOutput>.New().Proxy);
            // Reconnect completes sign-in with a fresh code for the good user in place of "used".
            await reconnect.BeginUseCase();
            Assert.Equal("NavigateToAuthenticationCompleteUseCase", world.Router.Calls.Last().Name);
            Assert.Equal(SignInWorld.GoodUser, AuthCodes.UserOf(world.Session.CachedAuthCode));

            // A sign-in from the start drops them, so reconnecting then starts over too.
            await PreSession(world).Item1.BeginUseCase();
            // With the cached credentials dropped, reconnect routes back to pre-session without
            // credentials, and the app is not authenticated.
            await reconnect.BeginUseCase();
            Assert.Null(world.Router.Last("NavigateToBeginPreSessionUseCase")[0]);
            Assert.False(world.IsAuthenticated);
        }

        [Fact]
        public void TheErrorPageOffersOnlyTheActionsOfItsContext()
        {
            var router = Recorder<IErrorRouter>.New();
            var output = Recorder<IErrorPresenterOutput>.New();
            var presenter = new ErrorPresenter(router.Proxy);
            presenter.SetPresenterOutput(output.Proxy);
            // CanRetry is left false, so this context offers changing the registration but not
            // retrying.
            presenter.SetErrorContext(new ErrorContextDto { Message = "Broken", CanChangeRegistration = true });
            presenter.BeginUseCase();

            // Retry is expected to do nothing here; only ChangeRegistrationCode reaches the
            // router.
            presenter.Retry();
            presenter.ChangeRegistrationCode();

            // ShowError receives the message, then whether retry is offered, then whether changing
            // registration is offered.
            Assert.Equal(new object[] { "Broken", false, true }, output.Last("ShowError"));
            Assert.Equal("NavigateToRegisterUseCase", Assert.Single(router.Calls).Name);
        }
    }
}
