/*
 * Adds nothing to the shared transition-page input, so reconnecting has no calls of its own.
 */
using WorkSpacesClient.Common.UseCases.BaseTransitionPageUseCase;

namespace WorkSpacesClient.Common.UseCases.Authenticate.Reconnect
{
    public interface IReconnectPresenterInput : IBaseTransitionPresenterInput
    {
    }
}
