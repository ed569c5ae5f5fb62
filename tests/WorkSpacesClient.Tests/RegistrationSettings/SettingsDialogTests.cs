/*
 * Exercises the presenters for language, hardware acceleration, streaming and proxy settings
 * against a settings file at a fresh path. One Output object records every output call in order.
 * Each test checks both what the dialog was shown and what a separate SettingsInteractor on the
 * same path reads back afterwards.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.ChangeLanguageUseCase;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;
using WorkSpacesClient.Common.UseCases.HardwareAccelerationUseCase;
using WorkSpacesClient.Common.UseCases.ProxyUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase;
using WorkSpacesClient.Common.UseCases.StreamingSettingsUseCase;
using Xunit;

namespace WorkSpacesClient.Tests.RegistrationSettings
{
    public class SettingsDialogTests
    {
        /// <summary>
        /// Nothing is written to this path beforehand, so each presenter starts from the defaults.
        /// </summary>
        private readonly string _file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "settings.json");
        private readonly Output _output = new Output();

        [Fact]
        public async Task TheChosenLanguageIsSwitchedToAndSaved()
        {
            var presenter = new ChangeLanguagePresenter(new SettingsInteractor(_file));
            presenter.SetPresenterOutput(_output);
            try
            {
                await presenter.BeginUseCase();
                presenter.SetNewLocale("fr-FR");

                // Populate receives the current locale and two languages, and the window closes
                // after the switch.
                Assert.Equal(new object[] { ("en-US", 2), "closed" }, _output.Calls);
                Assert.Equal("fr-FR", LocalizedStrings.LocalizationManager.CurrentLocale);
                Assert.Equal("fr-FR", new SettingsInteractor(_file).Locale);
            }
            finally
            {
                // The localization manager is static and shared across tests, so the default
                // locale is restored even when an assertion fails.
                LocalizedStrings.LocalizationManager.SetLocale(Language.DefaultLocale);
            }
        }

        [Fact]
        public async Task HardwareAccelerationAndStreamingSettingsAreShownAndSaved()
        {
            var settings = new SettingsInteractor(_file);
            var hardwareAcceleration = new HardwareAccelerationPresenter(settings);
            var streaming = new StreamingSettingsPresenter(settings);
            hardwareAcceleration.SetPresenterOutput(_output);
            streaming.SetPresenterOutput(_output);

            await hardwareAcceleration.BeginUseCase();
            await streaming.BeginUseCase();
            hardwareAcceleration.SetData(false);
            await streaming.SaveSettings(new StreamingSettings { IsHighDpiMode = true });

            // Beginning the two presenters yields the hardware-acceleration state with its help
            // link, then the high-DPI flag, then its help link. The two saves add no output calls.
            Assert.Equal(new object[] { (true, HardwareAccelerationPresenter.HelpUrl), false, StreamingSettingsPresenter.HighDpiHelpUrl }, _output.Calls);
            Assert.False(new SettingsInteractor(_file).IsHardwareAccelerationEnabled);
            Assert.True(new SettingsInteractor(_file).StreamingSettings.IsHighDpiMode);
        }

        [Fact]
        public async Task ACustomProxyIsSavedOnlyWithAValidAddressAndPort()
        {
            var presenter = new ProxyPresenter(new SettingsInteractor(_file));
            presenter.SetPresenterOutput(_output);

            await presenter.BeginUseCase();
            // Rejected: both fields are named in the validation errors and the saved type stays
            // SystemProxy. Port 70000 is above 65535, the highest TCP port.
            presenter.SetData(new ProxySettings { ProxyType = ProxyType.Custom, ProxyAddress = "no such host", ProxyPort = "70000" });
            var afterError = new SettingsInteractor(_file).ProxySettings.ProxyType;
            // Accepted: the address is trimmed before saving and the dialog closes.
            presenter.SetData(new ProxySettings { ProxyType = ProxyType.Custom, ProxyAddress = " proxy.corp.example ", ProxyPort = "3128" });

            Assert.Equal(new object[] { ProxyType.SystemProxy, "ProxyAddress,ProxyPort", "closed" }, _output.Calls);
            Assert.Equal(ProxyType.SystemProxy, afterError);
            var saved = new SettingsInteractor(_file).ProxySettings;
            Assert.Equal((ProxyType.CustomProxy, "proxy.corp.example", "3128"), (saved.ProxyType, saved.ProxyAddress, saved.ProxyPort));
        }

        /// <summary>
        /// The two SetData overloads, one for hardware acceleration and one for proxies, are told
        /// apart by their parameters.
        /// </summary>
        private class Output : IChangeLanguagePresenterOutput, IHardwareAccelerationPresenterOutput, IStreamingSettingsPresenterOutput, IProxyPresenterOutput
        {
            public List<object> Calls { get; } = new List<object>();

            /// <summary>
            /// Records the locale and only the count of languages.
            /// </summary>
            public void Populate(string currentLocale, IEnumerable<Language> languages) => Calls.Add((currentLocale, languages.Count()));

            public void CloseWindow() => Calls.Add("closed");

            public void SetData(bool isHwAccEnabled, string hwAccHelpUrl) => Calls.Add((isHwAccEnabled, hwAccHelpUrl));

            public void ShowCurrentSettings(StreamingSettings settings) => Calls.Add(settings.IsHighDpiMode);

            public void SetHelpUrl(string url) => Calls.Add(url);

            public void SetData(ProxySettings proxySettings) => Calls.Add(proxySettings.ProxyType);

            /// <summary>
            /// Records the names of the invalid members.
            /// </summary>
            public void ShowValidationErrors(ValidationResult result) => Calls.Add(string.Join(",", result.MemberNames));
        }
    }
}
