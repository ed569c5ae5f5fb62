using System;

namespace WorkSpacesClient.Common.UseCases.MenuUseCase
{
    /// <summary>
    /// A clicked menu item: its action's name and the handler the presenter gave it.
    /// </summary>
    public class ActionContext
    {
        public string ActionName { get; set; }

        public Action<ActionContext> ActionHandler { get; set; }
    }
}
