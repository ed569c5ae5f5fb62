/*
 * Device authentication page view model that takes all its behavior from
 * BaseTransitionPageViewModel, typed with this page's presenter input and output interfaces.
 */
using WorkSpacesClient.Common.UseCases.Authenticate.DeviceAuthentication;
using WorkSpacesClient.Windows.UseCases.BaseTransitionPageUseCase;

namespace WorkSpacesClient.Windows.UseCases.Authenticate.DeviceAuthentication
{
    public class DeviceAuthenticationViewModel : BaseTransitionPageViewModel<IDeviceAuthenticationPresenterInput>,
        IDeviceAuthenticationPresenterOutput
    {
    }
}
