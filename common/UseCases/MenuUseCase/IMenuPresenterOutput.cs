/*
 * The menu view's port: it draws the menus described by one MenusDto.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.MenuUseCase
{
    public interface IMenuPresenterOutput : IPresenterOutputBase
    {
        void RenderMenu(MenusDto menus);
    }
}
