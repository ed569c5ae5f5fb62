/*
 * Checks that settings written through one SettingsInteractor persist in its file and are read
 * back by a new interactor built on the same path: registrations, the current region, locale,
 * proxy, hardware acceleration, streaming settings and full-screen state.
 */
using System.IO;
using System.Linq;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;
using WorkSpacesClient.Common.UseCases.SettingUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase.SettingPersistenceUseCase;
using WorkSpacesClient.Common.UseCases.StreamingSettingsUseCase;
using Xunit;

namespace WorkSpacesClient.Tests.Foundation
{
    public class SettingsInteractorTests
    {
        [Fact]
        public void SettingsSavedByOneInteractorAreReadByANewOne()
        {
            // A new random folder for each run, so no earlier file is read and the first save has
            // to create the folder.
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "settings.json");
            var first = new SettingsInteractor(file);
            first.SaveCurrentRegistration(new RegistrationPersistenceDto { RegistrationCode = "OLD+CODE", RegionName = "eu-west-1" });
            first.SaveCurrentRegistration(new RegistrationPersistenceDto { RegistrationCode = "NEW+CODE", CustomDescription = "Work", RegionName = "us-west-2" });
            // Re-saving a code that differs only in case leaves one entry for it, not two. The
            // third save turns OLD+CODE into old+code and puts it ahead of NEW+CODE, as the next
            // assertion expects.
            first.SaveCurrentRegistration(new RegistrationPersistenceDto { RegistrationCode = "old+code", RegionName = "eu-west-1" });
            first.SaveLocale("fr-FR");
            first.SaveProxySettings(new ProxySettings { ProxyType = ProxyType.Custom, ProxyAddress = "proxy.local", ProxyPort = "3128" });
            first.SaveHardwareAcceleration(false);
            first.SaveStreamingSettings(new StreamingSettings { IsHighDpiMode = true });
            first.SaveIsWindowFullScreen(true);

            var second = new SettingsInteractor(file);

            Assert.Equal(new[] { "old+code", "NEW+CODE" }, second.GetRegistrations().Select(r => r.RegistrationCode));
            Assert.Equal("Work", second.GetRegistrations()[1].CustomRegistrationData());
            // The current region is the one of the last saved registration: eu-west-1, not the
            // us-west-2 of the second save.
            Assert.Equal("eu-west-1", second.GetCurrentRegion().Name);
            Assert.Equal("fr-FR", second.Locale);
            Assert.Equal(ProxyType.CustomProxy, second.ProxySettings.ProxyType);
            Assert.Equal("3128", second.ProxySettings.ProxyPort);
            Assert.False(second.IsHardwareAccelerationEnabled);
            Assert.True(second.StreamingSettings.IsHighDpiMode);
            Assert.True(second.IsWindowFullScreen);
        }
    }
}
