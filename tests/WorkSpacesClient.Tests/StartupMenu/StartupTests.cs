/*
 * Runs the startup presenter with different command lines and saved settings, and checks which
 * route it picks by way of a recording router. Each run builds a new presenter, CLI gateway and
 * state manager but shares one settings store. A registration saved between runs therefore changes
 * what the next run sees. The tests expect the startup actions as the first router call and read
 * the chosen destination from the second.
 */
using System.IO;
using System.Linq;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonGateways;
using WorkSpacesClient.Common.UseCases.SettingUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase.SettingPersistenceUseCase;
using WorkSpacesClient.Common.UseCases.StartupUseCase;
using Xunit;

namespace WorkSpacesClient.Tests.StartupMenu
{
    public class StartupTests
    {
        /// <summary>
        /// xUnit makes a new class instance for each test, so each test gets its own settings file
        /// in a random temp folder and starts with nothing saved.
        /// </summary>
        private readonly SettingsInteractor _settings = new SettingsInteractor(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "settings.json"));

        /// <summary>
        /// Runs one startup with the given arguments. It returns the recorder, gateway and state so
        /// a test can inspect the route, the parsed flags and the registered state.
        /// </summary>
        private (Recorder<IStartupRouter> Router, CliGateway Cli, StateManager State) Start(params string[] args)
        {
            var router = Recorder<IStartupRouter>.New();
            var cli = new CliGateway();
            var state = new StateManager();
            new StartupPresenter(router.Proxy, cli, _settings, state).BeginUseCase(args);
            return (router, cli, state);
        }

        [Fact]
        public void StartWithoutASavedCodeRegistersAndWithOneGoesToPreSession()
        {
            var first = Start();
            Assert.Equal(new[] { "PerformStartupActions", "NavigateToRegisterUseCase" }, first.Router.Names);
            Assert.False(first.State.WorkspaceAppStates[WorkspaceAppState.Registered]);

            // With a registration code saved, the next startup counts the device as registered and
            // skips registration.
            _settings.SaveCurrentRegistration(new RegistrationPersistenceDto { RegistrationCode = "ABC+123", RegionName = "eu-west-1" });
            var second = Start();

            Assert.Equal(new[] { "PerformStartupActions", "NavigateToBeginPreSessionUseCase" }, second.Router.Names);
            Assert.True(second.State.WorkspaceAppStates[WorkspaceAppState.Registered]);
            Assert.False(((StartUpConfigDto)second.Router.Calls[1].Args[0]).IsAuthenticatorProcess);
        }

        [Fact]
        public void TheCommandLineStartsTheHelperTheTestFormOrTheStream()
        {
            // The helper's arguments come from the same builder the launcher uses and are split on
            // spaces, so the pipe name and handle must not contain spaces. The --disable-cef flag
            // put in front of them must still be honoured.
            var helperArgs = CliGateway.BuildAuthenticatorArguments("auth-pipe", "1234").Split(' ');
            var helper = Start(new[] { "--disable-cef" }.Concat(helperArgs).ToArray());
            Assert.Equal("NavigateToBeginAuthenticatorUseCase", helper.Router.Names[1]);
            var config = Assert.IsType<AuthProcessConfig>(helper.Router.Calls[1].Args[0]);
            Assert.True(config.IsAuthenticatorProcess);
            Assert.Equal(("auth-pipe", "1234"), (config.PipeName, config.PipeHandle));
            Assert.True(helper.Cli.DisableCEF);

            // Without its pipe handle the helper could not report back, so it starts normally.
            var broken = Start("authenticator", "--pipe-name", "auth-pipe");
            Assert.Equal("NavigateToRegisterUseCase", broken.Router.Names[1]);
            Assert.False(broken.Cli.DisableCEF);

            var homerun = Start("HomeRun", "--csb-url", "https://127.0.0.1:8443/");
            Assert.Equal("NavigateToHighlanderHomerunConnection", homerun.Router.Names[1]);
            Assert.Equal("https://127.0.0.1:8443/", ((HomerunConfig)homerun.Router.Calls[1].Args[0]).CsbUrl);

            Assert.Equal("NavigateToHighlanderTripleStreaming", Start("stream").Router.Names[1]);
        }
    }
}
