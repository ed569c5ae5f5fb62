namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.WorkspaceInfoUseCase
{
    /// <summary>
    /// The colour of the desktop's state text.
    /// </summary>
    public enum StatusColor
    {
        DEFAULT,
        RED,
        GREEN
    }
}
