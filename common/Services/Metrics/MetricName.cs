namespace WorkSpacesClient.Common.Services.Metrics
{
    public enum MetricName
    {
        WscStart,
        WscAuthenticatorStart,
        LoadError,
        IsRegCodeSelected,
        MenuOptionPairToOtherIdp,
        MenuOptionChangeProxy,
        MenuOptionHardwareAcceleration,
        MenuOptionChangeLanguage,
        MenuOptionsSendFeedback,
        MenuOptionRegistrationsManagement,
        MenuOptionSwitchRunningMode,
        MenuOptionIncreaseVolumeSizes,
        MenuOptionDeviceRedirection,
        MenuOptionAboutWorkspaces,
        MenuOptionConfigurationChanged,
        MenuOptionHealthCheck,
        MenuOptionReboot,
        MenuOptionRebuild,
        MenuOptionWorkspaceInfo,
        MenuOptionStreamingSettings
    }
}
