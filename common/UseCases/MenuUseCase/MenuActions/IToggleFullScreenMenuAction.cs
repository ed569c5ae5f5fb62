namespace WorkSpacesClient.Common.UseCases.MenuUseCase.MenuActions
{
    /// <summary>
    /// The menu's full-screen item: switches the session windows between full screen and windowed.
    /// </summary>
    public interface IToggleFullScreenMenuAction
    {
        void ToggleFullScreenMode();
    }
}
