/*
 * Persists the user's settings as one indented JSON document. The constructor reads the file once
 * into a StoredSettings object, and all getters read from that object. Every Save method goes
 * through Update, which changes the object and then rewrites the whole file under a lock. Getters
 * fill in defaults, so a missing locale, proxy, streaming or health-check setting reads as a
 * default value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;
using WorkSpacesClient.Common.UseCases.HealthCheckUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase.SettingPersistenceUseCase;
using WorkSpacesClient.Common.UseCases.StreamingSettingsUseCase;

namespace WorkSpacesClient.Common.UseCases.SettingUseCase
{
    /// <summary>
    /// Keeps the settings in one JSON file per user, in the device's application-data folder. A
    /// missing or unreadable file gives the defaults.
    /// </summary>
    public class SettingsInteractor : ISettingsInteractor
    {
        private const string SettingsFileName = "settings.json";

        private readonly string _settingsFile;
        /// <summary>
        /// Guards _settings during Update and while GetRegistrations copies the list.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// The one in-memory copy; it is never replaced, only changed in place by Update.
        /// </summary>
        private readonly StoredSettings _settings;

        public SettingsInteractor(IDevice device) : this(Path.Combine(device.AppDataFolder, SettingsFileName))
        {
        }

        public SettingsInteractor(string settingsFile)
        {
            _settingsFile = settingsFile;
            _settings = Load(settingsFile);
        }

        public Region GetCurrentRegion()
        {
            var regionName = _settings.Registrations.FirstOrDefault()?.RegionName;
            return regionName == null ? null : new Region(regionName);
        }

        public IList<RegistrationPersistenceDto> GetRegistrations()
        {
            lock (_lock)
            {
                // Returns a new list, so callers can reorder or change it without touching the
                // stored one; the entries themselves are shared.
                return _settings.Registrations.ToList();
            }
        }

        public void SaveCurrentRegistration(RegistrationPersistenceDto registration)
        {
            Update(s =>
            {
                // Codes match ignoring case: saving "DEF" over ["ABC", "def"] removes "def" and
                // gives ["DEF", "ABC"].
                s.Registrations.RemoveAll(r => string.Equals(r.RegistrationCode, registration.RegistrationCode, StringComparison.OrdinalIgnoreCase));
                s.Registrations.Insert(0, registration);
            });
        }

        public void SaveRegistrations(IEnumerable<RegistrationPersistenceDto> registrations)
        {
            // Copied before Update, so a lazy sequence is enumerated once, outside the lock, and
            // later changes to the caller's list don't reach the stored one.
            var list = registrations.ToList();
            Update(s => s.Registrations = list);
        }

        public string Locale => _settings.Locale ?? Language.DefaultLocale;

        public void SaveLocale(string locale) => Update(s => s.Locale = locale);

        /// <summary>
        /// Without a saved value, the system proxy is used.
        /// </summary>
        public ProxySettings ProxySettings => _settings.ProxySettings ?? new ProxySettings { ProxyType = ProxyType.SystemProxy };

        public void SaveProxySettings(ProxySettings proxySettings) => Update(s => s.ProxySettings = proxySettings);

        public bool IsHardwareAccelerationEnabled => _settings.IsHardwareAccelerationEnabled;

        public void SaveHardwareAcceleration(bool isEnabled) => Update(s => s.IsHardwareAccelerationEnabled = isEnabled);

        /// <summary>
        /// Cloned on the way out and on the way in (below), so edits to a returned or passed object
        /// never alter the stored one.
        /// </summary>
        public StreamingSettings StreamingSettings => (_settings.StreamingSettings ?? new StreamingSettings()).DeepClone();

        public void SaveStreamingSettings(StreamingSettings streamingSettings) => Update(s => s.StreamingSettings = streamingSettings.DeepClone());

        public HealthCheckEndpoints HealthCheckEndpoints => _settings.HealthCheckEndpoints ?? new HealthCheckEndpoints();

        public bool IsWindowFullScreen => _settings.IsWindowFullScreen;

        public void SaveIsWindowFullScreen(bool isFullScreen) => Update(s => s.IsWindowFullScreen = isFullScreen);

        public bool IsRememberMe => _settings.IsRememberMe;

        public void SaveRememberMe(bool isRememberMe) => Update(s => s.IsRememberMe = isRememberMe);

        public bool IsSaveRegistrationList => _settings.IsSaveRegistrationList;

        public void SaveIsSaveRegistrationList(bool isSaveRegistrationList) => Update(s => s.IsSaveRegistrationList = isSaveRegistrationList);

        private void Update(Action<StoredSettings> change)
        {
            lock (_lock)
            {
                // The in-memory change happens first and stays even if writing fails, so later
                // reads see it for the rest of the run.
                change(_settings);
                try
                {
                    // Creates the folder on the first save when it doesn't exist yet.
                    Directory.CreateDirectory(Path.GetDirectoryName(_settingsFile));
                    File.WriteAllText(_settingsFile, JsonConvert.SerializeObject(_settings, Formatting.Indented));
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    // IO and access errors are only logged; other exceptions propagate to the
                    // caller.
                    Log.Error($"Settings could not be saved to {_settingsFile}: {ex.Message}");
                }
            }
        }

        private static StoredSettings Load(string settingsFile)
        {
            try
            {
                // A missing file, a file holding JSON null, or an unreadable or malformed file all
                // yield defaults.
                if (File.Exists(settingsFile))
                {
                    return JsonConvert.DeserializeObject<StoredSettings>(File.ReadAllText(settingsFile)) ?? new StoredSettings();
                }
            }
            catch (Exception ex) when (ex is IOException || ex is JsonException || ex is UnauthorizedAccessException)
            {
                Log.Error($"Settings could not be read from {settingsFile}: {ex.Message}");
            }

            return new StoredSettings();
        }

        /// <summary>
        /// The JSON shape of the file. Properties missing from the file keep these initial values,
        /// so hardware acceleration and saving the registration list start enabled.
        /// </summary>
        private class StoredSettings
        {
            public List<RegistrationPersistenceDto> Registrations { get; set; } = new List<RegistrationPersistenceDto>();

            public string Locale { get; set; }

            public ProxySettings ProxySettings { get; set; }

            public bool IsHardwareAccelerationEnabled { get; set; } = true;

            public StreamingSettings StreamingSettings { get; set; }

            public HealthCheckEndpoints HealthCheckEndpoints { get; set; }

            public bool IsWindowFullScreen { get; set; }

            public bool IsRememberMe { get; set; }

            public bool IsSaveRegistrationList { get; set; } = true;
        }
    }
}
