using System.Threading.Tasks;
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.Authenticate.SSOAuthentication
{
    public interface ISSOAuthenticationPresenterInput : IPresenterInputBase
    {
        /// <summary>
        /// The wait for the browser sign-in timed out (reported with ShowTimeOutError).
        /// </summary>
        void NavigateToPageLoadedTimeOutErrorPage();

        void SelectRegistrationCode();

        void Retry();

        /// <summary>
        /// The sign-in address could not be used.
        /// </summary>
        void NavigateToGenericErrorUserCase();

        /// <summary>
        /// The browser sign-in's result, delivered on the UI thread: the state of the sign-in
        /// address and the code to redeem.
        /// </summary>
        Task CompleteUseCaseAsync(string authState, string authCode);
    }
}
