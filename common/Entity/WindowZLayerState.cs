namespace WorkSpacesClient.Common.Entity
{
    /// <summary>
    /// Where a window stands: minimized, behind another application's window, or in front.
    /// Bottom and FocusInOtherProcess name Background; Top and FocusInThisProcess name Foreground.
    /// </summary>
    public enum WindowZLayerState
    {
        Minimized,
        Background,
        Foreground,
        Bottom = Background,
        FocusInOtherProcess = Background,
        Top = Foreground,
        FocusInThisProcess = Foreground
    }
}
