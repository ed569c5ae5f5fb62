/*
 * Reconnect page view model; BaseTransitionPageViewModel provides all behavior, typed with the
 * reconnect presenter interfaces.
 */
using WorkSpacesClient.Common.UseCases.Authenticate.Reconnect;
using WorkSpacesClient.Windows.UseCases.BaseTransitionPageUseCase;

namespace WorkSpacesClient.Windows.UseCases.Authenticate.Reconnect
{
    public class ReconnectViewModel
        : BaseTransitionPageViewModel<IReconnectPresenterInput>,
          IReconnectPresenterOutput
    {
    }
}
