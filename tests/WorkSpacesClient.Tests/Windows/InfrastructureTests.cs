/*
 * Covers the custom update address when no setting exists, the reported IP address, and how a
 * dialog view model reacts to language changes. The language test changes the shared localization
 * manager and restores the default in finally, so later tests still see the default locale.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Windows.Infrastructure;
using WorkSpacesClient.Windows.Infrastructure.Dialog;
using Xunit;

namespace WorkSpacesClient.Tests.Windows
{
    // The Windows-side infrastructure rules that need no window.
    public class InfrastructureTests
    {
        [Fact]
        public void WithNoUpdateUrlSettingThereIsNoCustomUpdateUrl()
        {
            Assert.Null(new WindowsDevice(null).GetCustomUpdateUrl(new Region("xx-test-1")));
        }

        [Fact]
        public void TheAddressIsAnIpv4AddressOfAnInterfaceThatIsUp()
        {
            var addresses = NetworkInterface.GetAllNetworkInterfaces()
                .Where(nic => nic.OperationalStatus == OperationalStatus.Up)
                .SelectMany(nic => nic.GetIPProperties().UnicastAddresses)
                .Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork)
                .Select(a => a.Address.ToString()).ToList();

            // The expected set is the IPv4 addresses of interfaces that are up, or only "Unknown"
            // when there are none. The device must therefore fall back to that text.
            Assert.Contains(new WindowsDevice(null).GetIp(), addresses.DefaultIfEmpty("Unknown"));
        }

        [Fact]
        public void ADialogViewModelFollowsTheLanguageOnlyUntilItIsDisposed()
        {
            var viewModel = new TitledViewModel();
            var window = new TitleRecorder();
            var manager = LocalizedStrings.LocalizationManager;
            try
            {
                manager.SetLocale("fr-FR");
                viewModel.SetDialogWindow(window);
                manager.SetLocale(Language.DefaultLocale);
                viewModel.OnDispose();
                manager.SetLocale("fr-FR");
            }
            finally
            {
                manager.SetLocale(Language.DefaultLocale);
            }

            // Exactly one title is set across attaching the window, one locale change before
            // disposal and one after it, so the change after OnDispose must add none.
            Assert.Equal(1, window.Titles);
        }

        private class TitledViewModel : DialogViewModelBase<object>
        {
            public override string DialogTitle => "title";
        }

        private class TitleRecorder : IDialogWindow
        {
            public int Titles { get; private set; }

            /// <summary>
            /// Only the number of title updates matters, so the text itself is dropped.
            /// </summary>
            public void SetTitle(string title) => Titles++;

            public void CloseWindow()
            {
            }

            public void SetWindowShouldCloseCallBack(Func<bool> shouldClose)
            {
            }
        }
    }
}
