/*
 * Adds nothing to the shared transition-page input, so signing in again has no calls of its own.
 */
using WorkSpacesClient.Common.UseCases.BaseTransitionPageUseCase;

namespace WorkSpacesClient.Common.UseCases.Authenticate.Reauthenticate
{
    public interface IReauthenticatePresenterInput : IBaseTransitionPresenterInput
    {
    }
}
