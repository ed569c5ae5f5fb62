/*
 * RebuildPresenter calls Close once the broker has carried out the rebuild.
 */
namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.RebuildPresenter
{
    public interface IRebuildPresenterOutput : ISelfServicePresenterOutput
    {
        void Close();
    }
}
