using System;

namespace WorkSpacesClient.Common.InSession
{
    /// <summary>
    /// Shared by the session windows, which report focus, and the keyboard handlers, which
    /// forward or release keys according to it.
    /// </summary>
    public class FocusEvent
    {
        public event EventHandler<bool> FocusChanged;

        public bool IsSessionFocused { get; private set; }

        public void SetSessionFocused(bool isFocused)
        {
            if (IsSessionFocused == isFocused)
            {
                return;
            }

            IsSessionFocused = isFocused;
            FocusChanged?.Invoke(this, isFocused);
        }
    }
}
