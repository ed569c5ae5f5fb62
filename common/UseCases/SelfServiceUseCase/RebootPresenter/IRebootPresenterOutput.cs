/*
 * RebootPresenter calls Close once the broker has carried out the reboot.
 */
namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.RebootPresenter
{
    public interface IRebootPresenterOutput : ISelfServicePresenterOutput
    {
        void Close();
    }
}
