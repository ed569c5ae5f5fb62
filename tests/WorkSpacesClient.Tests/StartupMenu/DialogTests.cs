/*
 * Tests the registration-management dialog and the shell, about and feedback entries. A recording
 * output keeps each rendering of the registration list as one comma-joined string, so renames and
 * deletes on a settings file in a fresh temp directory can be checked rendering by rendering. The
 * second test checks the shell's route to registration management, the version and credits file
 * URL the about presenter builds from stubbed device values, and the feedback mailto string built
 * from platform and version.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.AboutWorkspaceUseCase;
using WorkSpacesClient.Common.UseCases.RegistrationUseCase.RegistrationManagementUseCase;
using WorkSpacesClient.Common.UseCases.SendFeedbackUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase.SettingPersistenceUseCase;
using WorkSpacesClient.Common.UseCases.ShellUseCase;
using Xunit;

namespace WorkSpacesClient.Tests.StartupMenu
{
    public class DialogTests
    {
        /// <summary>
        /// Turns each list shown into one string of the registrations' display data, so whole
        /// renderings compare as plain strings.
        /// </summary>
        private class RecordingListOutput : IRegistrationManagementPresenterOutput
        {
            public List<string> Shown { get; } = new List<string>();

            public void ShowRegistrations(IList<RegistrationPersistenceDto> registrations) =>
                Shown.Add(string.Join(",", registrations.Select(r => r.CustomRegistrationData())));
        }

        [Fact]
        public void RegistrationManagementRenamesAndDeletesASavedCode()
        {
            var settings = new SettingsInteractor(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "settings.json"));
            // Saved oldest first; the first rendering lists the newer code first.
            settings.SaveCurrentRegistration(new RegistrationPersistenceDto { RegistrationCode = "OLD+1" });
            settings.SaveCurrentRegistration(new RegistrationPersistenceDto { RegistrationCode = "NEW+2" });
            var output = new RecordingListOutput();
            var presenter = new RegistrationManagementPresenter(settings);
            presenter.SetPresenterOutput(output);

            presenter.BeginUseCase();
            // The test expects the rename to match the code regardless of case and to trim the
            // name, so "old+1" renames OLD+1 to Office.
            presenter.RenameRegistration("old+1", "  Office ");
            presenter.DeleteRegistration("NEW+2");
            // Deleting an unknown code renders nothing, which is why five calls leave four
            // renderings.
            presenter.DeleteRegistration("GONE+3");
            // A blank name clears the custom name, so the code itself is shown again.
            presenter.RenameRegistration("OLD+1", " ");

            Assert.Equal(new[] { "NEW+2,OLD+1", "NEW+2,Office", "Office", "OLD+1" }, output.Shown);
            // Only OLD+1 is still saved after the delete.
            Assert.Equal("OLD+1", settings.GetRegistrations().Single().RegistrationCode);
        }

        [Fact]
        public void ShellAboutAndFeedbackReachTheirTargets()
        {
            var router = Recorder<IShellRouter>.New();
            new ShellPresenter(router.Proxy).NavigateToManageRegistrations();
            // Managing registrations from the shell goes to the registration use case.
            Assert.Equal(new[] { "NavigateToRegisterUseCase" }, router.Names);

            var device = Recorder<IDevice>.New();
            device.Answers["get_ProductVersion"] = _ => "5.1.0";
            device.Answers["get_ClientReleaseDate"] = _ => "2024-05-01";
            device.Answers["get_Platform"] = _ => "Windows";
            device.Answers["get_AssetsDirectory"] = _ => Path.Combine(Path.GetTempPath(), "Assets");
            var about = Recorder<IAboutWorkspacePresenterOutput>.New();
            var presenter = new AboutWorkspacePresenter(device.Proxy);
            presenter.SetPresenterOutput(about.Proxy);
            presenter.BeginUseCase();

            Assert.Equal(new[] { "SetVersion", "SetCreditsUrl" }, about.Names);
            Assert.Equal(new object[] { "5.1.0", "2024-05-01" }, about.Last("SetVersion"));
            // The credits page is addressed as a file URL into the device's assets directory.
            Assert.StartsWith("file:///", (string)about.Last("SetCreditsUrl")[0]);
            Assert.EndsWith("/Assets/credits.html", (string)about.Last("SetCreditsUrl")[0]);

            // The subject is URL-encoded and built from the device's platform and product version.
            var mail = new SendFeedbackInteractor(device.Proxy).GetEmailLaunchString();
            Assert.Equal("mailto:feedback@support.example?subject=Client%20feedback%20%28Windows%205.1.0%29", mail);
        }
    }
}
