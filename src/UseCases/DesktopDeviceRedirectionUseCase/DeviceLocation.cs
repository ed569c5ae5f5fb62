namespace WorkSpacesClient.Windows.UseCases.DesktopDeviceRedirectionUseCase
{
    using System.ComponentModel;

    /// <summary>
    /// Indicates whether an end-point device should be connected locally or remotely.
    /// </summary>
    public enum DeviceLocation
    {
        /// <summary>
        /// The Description text is a key for a localized combo box label rather than the label
        /// itself, so renaming it breaks the lookup.
        /// </summary>
        [Description("DEV_USE_LOCAL_COMBO_ITEM")]
        Local,

        [Description("DEV_USE_REMOTE_COMBO_ITEM")]
        Remote,
    }
}
