using System;
using System.Collections.Generic;

namespace WorkSpacesClient.Common.UseCases.MenuUseCase
{
    /// <summary>
    /// One menu or menu item. Only items whose Visible is True are shown (with their children),
    /// and only those whose Enabled is True can be clicked.
    /// </summary>
    public class MenuDto
    {
        public int Order { get; set; }

        public string MenuId { get; set; }

        /// <summary>The key of the item's text among the localized strings.</summary>
        public string TextId { get; set; }

        /// <summary>The text in the current language; shown instead of TextId when set.</summary>
        public string Text { get; set; }

        public bool IsSeparator { get; set; }

        public bool IsRightAligned { get; set; }

        /// <summary>An image URI; an item with an icon shows its text as a tooltip.</summary>
        public string Icon { get; set; }

        public EnhancedBool Visible { get; set; }

        public EnhancedBool Enabled { get; set; }

        public string ActionName { get; set; }

        public Action<ActionContext> ActionHandler { get; set; }

        public List<MenuDto> MenuItems { get; set; } = new List<MenuDto>();
    }
}
