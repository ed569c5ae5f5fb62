using System;

namespace WorkSpacesClient.Common.Infrastructure
{
    /// <summary>
    /// The window that hosts a dialog view model.
    /// </summary>
    public interface IDialogWindow
    {
        void SetTitle(string title);

        void CloseWindow();

        void SetWindowShouldCloseCallBack(Func<bool> shouldClose);
    }
}
