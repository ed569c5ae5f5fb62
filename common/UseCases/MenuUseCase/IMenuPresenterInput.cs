using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.MenuUseCase
{
    public interface IMenuPresenterInput : IPresenterInputBase
    {
        /// <summary>
        /// Renders the menus now, and again whenever the app state or the language changes.
        /// </summary>
        void InitMenuRendering();

        void OnMenuItemClick(ActionContext actionContext);
    }
}
