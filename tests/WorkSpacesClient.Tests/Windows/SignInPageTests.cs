/*
 * Checks that the sign-in view models drop a shown error page once a retry loads a new address,
 * and that a page's script messages reach the presenter.
 */
using System;
using WorkSpacesClient.Common.UseCases.Authenticate.WarpDriveAuthentication;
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
            var presenter = Recorder<IWarpDriveAuthenticationPresenterInput>.New();
            var view = Recorder<IWarpDriveAuthenticationView>.New();
            var viewModel = new DCAWarpDriveAuthenticationViewModel { Presenter = presenter.Proxy };
            viewModel.SetView(view.Proxy);
            viewModel.AuthFailed("refused");

            // The view must get the script bridge before the address. The callback handed to
            // SetupJSObject forwards page messages to ReceiveJsMessage.
            viewModel.LoadUrl("https://signin.test/");
            ((Action<string>)view.Last("SetupJSObject")[0])("page message");

            Assert.False(viewModel.ShowErrorPage);
            Assert.Equal(new[] { "SetupJSObject", "SetBrowserUrl" }, view.Names);
            Assert.Equal("page message", presenter.Last("ReceiveJsMessage")[0]);
        }

        [Fact]
        public void ARetriedSingleSignOnTakesTheErrorPageAway()
        {
            var viewModel = new SSOAuthenticationViewModel();
            viewModel.AuthFailed("refused");

            // A unique state keeps this address apart from other runs, and CleanAuthResources then
            // releases what setting the address started.
            viewModel.SetSignInUrl("https://sso.test/?state=sso-retry-" + Guid.NewGuid().ToString("N"));
            viewModel.CleanAuthResources();

            Assert.False(viewModel.ShowErrorPage);
        }
    }
}
