/*
 * Output port of the transition pages; its only own member sets the page title.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.BaseTransitionPageUseCase
{
    public interface IBaseTransitionPresenterOutput : IPresenterOutputBase
    {
        void SetTitle(string title);
    }
}
