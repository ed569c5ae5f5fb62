namespace WorkSpacesClient.Common.UseCases.MenuUseCase.MenuActions
{
    /// <summary>
    /// The session menu's Ctrl+Alt+Del item: sends the secure-attention sequence to the desktop.
    /// </summary>
    public interface ISendCtrlAltDeleteMenuAction
    {
        void SendCtrlAltDelete();
    }
}
