using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;
using WorkSpacesClient.Windows.ipc.model;

namespace WorkSpacesClient.Windows.Utils
{
    // Method extensions for converting between types defined in the ipc model and types defined in other libraries,
    // mainly entities in model from backend library.
    //
    // Note: The names chosen for these extensions are picked carefully since this class is static, and any extensions
    // defined will "automagically" become available anywhere just by including the namespace. To biase against this 
    // and encourage explicitly stating dependency, all extensions are treated as suspect until more actual use cases emerge.

    internal static class EnumExtensions
    {
        /// <summary>
        /// Any state other than Minimized or Background maps to Foreground, including values added
        /// later.
        /// </summary>
        public static WindowZLayerState TranslateWindowZLayerStateToModel(this Common.Entity.WindowZLayerState state)
        {
            if (state == WorkSpacesClient.Common.Entity.WindowZLayerState.Minimized)
            {
                return WindowZLayerState.Minimized;
            }
            if (state == WorkSpacesClient.Common.Entity.WindowZLayerState.Background)
            {
                return WindowZLayerState.Background;
            }

            return WindowZLayerState.Foreground;
        }

        /// <summary>
        /// Inverse of the mapping above, with the same fallback to Foreground.
        /// </summary>
        public static Common.Entity.WindowZLayerState TranslateWindowZLayerStateFromModel(this WindowZLayerState state)
        {
            if (state == WindowZLayerState.Minimized)
            {
                return WorkSpacesClient.Common.Entity.WindowZLayerState.Minimized;
            }
            if (state == WindowZLayerState.Background)
            {
                return WorkSpacesClient.Common.Entity.WindowZLayerState.Background;
            }

            return WorkSpacesClient.Common.Entity.WindowZLayerState.Foreground;
        }

        /// <summary>
        /// The input must not be null. A proxy type outside the three listed keeps ProxyConfig's
        /// default type.
        /// </summary>
        public static ProxyConfig ToProxyConfig(this ProxySettings proxySettings)
        {
            var proxyConfig = new ProxyConfig();
            proxyConfig.ProxyAddress = proxySettings.ProxyAddress;
            proxyConfig.ProxyPort = proxySettings.ProxyPort;

            if (proxySettings.ProxyType == WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker.ProxyType.NoProxy)
            {
                proxyConfig.ProxyType = WorkSpacesClient.Windows.ipc.model.ProxyType.NoProxy;
            }
            if (proxySettings.ProxyType == WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker.ProxyType.SystemProxy)
            {
                proxyConfig.ProxyType = WorkSpacesClient.Windows.ipc.model.ProxyType.SystemProxy;
            }
            if (proxySettings.ProxyType == WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker.ProxyType.CustomProxy)
            {
                proxyConfig.ProxyType = WorkSpacesClient.Windows.ipc.model.ProxyType.CustomProxy;
            }
            return proxyConfig;
        }

        /// <summary>
        /// Null gives null. A proxy type outside the three listed keeps ProxySettings' default
        /// type.
        /// </summary>
        public static ProxySettings ToProxySettings(this ProxyConfig proxyConfig)
        {
            if (proxyConfig == null)
            {
                return null;
            }
            var proxySettings = new ProxySettings();
            proxySettings.ProxyAddress = proxyConfig.ProxyAddress;
            proxySettings.ProxyPort = proxyConfig.ProxyPort;

            if (proxyConfig.ProxyType == WorkSpacesClient.Windows.ipc.model.ProxyType.NoProxy)
            {
                proxySettings.ProxyType = WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker.ProxyType.NoProxy;
            }
            if (proxyConfig.ProxyType == WorkSpacesClient.Windows.ipc.model.ProxyType.SystemProxy)
            {
                proxySettings.ProxyType = WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker.ProxyType.SystemProxy;
            }
            if (proxyConfig.ProxyType == WorkSpacesClient.Windows.ipc.model.ProxyType.CustomProxy)
            {
                proxySettings.ProxyType = WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker.ProxyType.CustomProxy;
            }
            return proxySettings;
        }

    }
}
