using System.Collections.Generic;

namespace WorkSpacesClient.Common.UseCases.MenuUseCase
{
    /// <summary>
    /// The menu bar's top-level menus, shown alike in the main window and the session windows.
    /// </summary>
    public class MenusDto
    {
        public List<MenuDto> Menu { get; set; } = new List<MenuDto>();
    }
}
