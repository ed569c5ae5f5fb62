/*
 * Reauthentication page view model that adds nothing to BaseTransitionPageViewModel beyond binding
 * the reauthenticate presenter interfaces.
 */
using WorkSpacesClient.Common.UseCases.Authenticate.Reauthenticate;
using WorkSpacesClient.Windows.UseCases.BaseTransitionPageUseCase;

namespace WorkSpacesClient.Windows.UseCases.Authenticate.Reauthenticate
{
    public class ReauthenticateViewModel : BaseTransitionPageViewModel<IReauthenticatePresenterInput>,
        IReauthenticatePresenterOutput
    {
    }
}
