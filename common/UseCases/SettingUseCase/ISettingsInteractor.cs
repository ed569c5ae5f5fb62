using System.Collections.Generic;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;
using WorkSpacesClient.Common.UseCases.HealthCheckUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase.SettingPersistenceUseCase;
using WorkSpacesClient.Common.UseCases.StreamingSettingsUseCase;

namespace WorkSpacesClient.Common.UseCases.SettingUseCase
{
    /// <summary>
    /// The user's saved settings. Every Save writes them through at once.
    /// </summary>
    public interface ISettingsInteractor
    {
        /// <summary>
        /// The region of the current registration, or null when none is saved.
        /// </summary>
        Region GetCurrentRegion();

        /// <summary>
        /// The saved registrations, the current one first.
        /// </summary>
        IList<RegistrationPersistenceDto> GetRegistrations();

        /// <summary>
        /// Makes the registration the current one: it moves to the front, replacing a saved entry
        /// with the same code.
        /// </summary>
        void SaveCurrentRegistration(RegistrationPersistenceDto registration);

        /// <summary>
        /// Replaces the whole list, keeping its order.
        /// </summary>
        void SaveRegistrations(IEnumerable<RegistrationPersistenceDto> registrations);

        string Locale { get; }

        void SaveLocale(string locale);

        ProxySettings ProxySettings { get; }

        void SaveProxySettings(ProxySettings proxySettings);

        bool IsHardwareAccelerationEnabled { get; }

        void SaveHardwareAcceleration(bool isEnabled);

        StreamingSettings StreamingSettings { get; }

        void SaveStreamingSettings(StreamingSettings streamingSettings);

        /// <summary>
        /// Where the health checks connect to.
        /// </summary>
        HealthCheckEndpoints HealthCheckEndpoints { get; }

        bool IsWindowFullScreen { get; }

        void SaveIsWindowFullScreen(bool isFullScreen);

        bool IsRememberMe { get; }

        void SaveRememberMe(bool isRememberMe);

        bool IsSaveRegistrationList { get; }

        void SaveIsSaveRegistrationList(bool isSaveRegistrationList);
    }
}
