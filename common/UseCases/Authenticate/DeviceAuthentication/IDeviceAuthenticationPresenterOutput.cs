/*
 * Adds nothing to the shared transition-page output, so the device sign-in page only shows a
 * title.
 */
using WorkSpacesClient.Common.UseCases.BaseTransitionPageUseCase;

namespace WorkSpacesClient.Common.UseCases.Authenticate.DeviceAuthentication
{
    public interface IDeviceAuthenticationPresenterOutput : IBaseTransitionPresenterOutput
    {
    }
}
