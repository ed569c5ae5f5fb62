/*
 * Input port of the sign-in helper's first page; it adds nothing to the transition input.
 */
using WorkSpacesClient.Common.UseCases.BaseTransitionPageUseCase;

namespace WorkSpacesClient.Common.UseCases.BeginAuthenticatorUseCase
{
    public interface IBeginAuthenticatorPresenterInput : IBaseTransitionPresenterInput
    {
    }
}
