using System;
using WorkSpacesClient.Common.UseCases.Authenticate.WarpDriveAuthentication;
using WorkSpacesClient.Tests.StartupMenu;
using WorkSpacesClient.Windows.UseCases.Authenticate.SSOAuthentication;
using WorkSpacesClient.Windows.UseCases.Authenticate.WarpDriveAuthentication.DCAWarpDriveAuthentication;
using Xunit;

namespace WorkSpacesClient.Tests.Windows
{
    public class SignInPageTests
    {
        [Fact]
        public void ARetriedPageLoadsWithoutTheErrorPageAndSendsItsMessagesToThePresenter()
        {
            var (presenter, presenterLog) = Recorder.Of<IWarpDriveAuthenticationPresenterInput>();
            var (view, viewLog) = Recorder.Of<IWarpDriveAuthenticationView>();
            var viewModel = new DCAWarpDriveAuthenticationViewModel { Presenter = presenter };
            viewModel.SetView(view);
            viewModel.AuthFailed("refused");

            viewModel.LoadUrl("https://signin.test/");
            ((Action<string>)viewLog.Args[viewLog.Calls.IndexOf("SetupJSObject")][0])("page message");

            Assert.False(viewModel.ShowErrorPage);
            Assert.Equal(new[] { "SetupJSObject", "SetBrowserUrl" }, viewLog.Calls);
            Assert.Equal("page message", presenterLog.Args[presenterLog.Calls.IndexOf("ReceiveJsMessage")][0]);
        }

        [Fact]
        public void ARetriedSingleSignOnTakesTheErrorPageAway()
        {
            var viewModel = new SSOAuthenticationViewModel();
            viewModel.AuthFailed("refused");

            viewModel.SetSignInUrl("https://sso.test/?state=sso-retry-" + Guid.NewGuid().ToString("N"));
            viewModel.CleanAuthResources();

            Assert.False(viewModel.ShowErrorPage);
        }
    }
}
