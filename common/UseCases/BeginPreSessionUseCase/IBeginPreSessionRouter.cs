using System.Collections.Generic;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;
using WorkSpacesClient.Common.UseCases.StartupUseCase;

namespace WorkSpacesClient.Common.UseCases.BeginPreSessionUseCase
{
    /// <summary>
    /// The pages the pre-session step can move to. It can go to registration, to sign-in with a
    /// list of methods and the start-up configuration, or to an error page described by an
    /// ErrorContextDto.
    /// </summary>
    public interface IBeginPreSessionRouter
    {
        void NavigateToRegisterUseCase();

        /// <summary>
        /// Hands the methods to IAuthenticateManager.ProceedTo.
        /// </summary>
        void NavigateToAuthenticationUseCase(IEnumerable<BaseAuthenticationMethod> methods, StartUpConfigDto startUpConfigDto);

        void NavigateToErrorUseCase(ErrorContextDto context);
    }
}
