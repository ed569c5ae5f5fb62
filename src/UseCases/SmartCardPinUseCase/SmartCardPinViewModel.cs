/*
 * View model for the smart-card PIN screen. It holds bindable co-branding values and icons, and
 * turns button commands into presenter calls or into launching the IT support link and email
 * through WindowsDevice.ExecuteUrl. The constructor wires the commands and loads the three icons,
 * and SetCobrandingAssets fills in the logo and support fields afterwards. The entered PIN reaches
 * the presenter only through SecurePassword, and only when PinEnteredCommand fires.
 */
using System;
using System.Security;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.CoBrandingUseCase;
using WorkSpacesClient.Common.UseCases.SmartCardPinUseCase;
using WorkSpacesClient.Windows.Infrastructure;
using WorkSpacesClient.Windows.UI;

namespace WorkSpacesClient.Windows.UseCases.SmartCardPinUseCase
{
    public class SmartCardPinViewModel
        : WindowsViewModelBase<ISmartCardPinPresenterInput>, ISmartCardPinPresenterOutput
    {
        /// <summary>
        /// Icon paths are combined with the application's base directory, so they don't depend on
        /// the current working directory.
        /// </summary>
        private readonly string LinkIconPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Assets/icon/Link.png");
        private readonly string EmailIconPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Assets/icon/Email.png");
        private readonly string PhoneIconPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Assets/icon/Phone.png");
        private SmartCardPinView _view;

        private string _logoPath;
        private string _itSupportUrl;
        private string _itSupportEmailAddress;
        private string _itSupportPhoneNumber;

        private BitmapImage _linkIcon;
        private BitmapImage _emailIcon;
        private BitmapImage _phoneIcon;

        public RelayCommand ChangeRegistrationCodeCommand { get; set; }
        public RelayCommand OpenItSupportUrlCommand { get; set; }
        public RelayCommand OpenItSupportEmailAddressCommand { get; set; }
        public ICommand PinEnteredCommand { get; }

        public SecureString SecurePassword { get; set; }

        /// <summary>
        /// Each bindable property below works the same way: reads return the backing field, and
        /// writes go through the base class's Set helper with the property expression, the backing
        /// field and the new value.
        /// </summary>
        public string LogoPath
        {
            get => _logoPath;
            set => Set(() => LogoPath, ref _logoPath, value);
        }

        public string ItSupportUrl
        {
            get => _itSupportUrl;
            set => Set(() => ItSupportUrl, ref _itSupportUrl, value);
        }

        public string ItSupportEmailAddress
        {
            get => _itSupportEmailAddress;
            set => Set(() => ItSupportEmailAddress, ref _itSupportEmailAddress, value);
        }

        public string ItSupportPhoneNumber
        {
            get => _itSupportPhoneNumber;
            set => Set(() => ItSupportPhoneNumber, ref _itSupportPhoneNumber, value);
        }

        public BitmapImage LinkIcon
        {
            get => _linkIcon;
            set => Set(() => LinkIcon, ref _linkIcon, value);
        }

        public BitmapImage EmailIcon
        {
            get => _emailIcon;
            set => Set(() => EmailIcon, ref _emailIcon, value);
        }

        public BitmapImage PhoneIcon
        {
            get => _phoneIcon;
            set => Set(() => PhoneIcon, ref _phoneIcon, value);
        }

        public SmartCardPinViewModel()
        {
            ChangeRegistrationCodeCommand = new RelayCommand(ReturnToRegisterPage);
            // Unlike the three RelayCommand properties, PinEnteredCommand is get-only, so this
            // assignment in the constructor is the only one it gets.
            PinEnteredCommand = new RelayCommand(OnRegisterClicked);
            OpenItSupportUrlCommand = new RelayCommand(OpenItSupportUrl);
            OpenItSupportEmailAddressCommand = new RelayCommand(OpenItSupportEmailAddress);

            // Icons are created here from the base-directory paths, once for each view model
            // instance.
            LinkIcon = new BitmapImage(new Uri(LinkIconPath, UriKind.RelativeOrAbsolute));
            EmailIcon = new BitmapImage(new Uri(EmailIconPath, UriKind.RelativeOrAbsolute));
            PhoneIcon = new BitmapImage(new Uri(PhoneIconPath, UriKind.RelativeOrAbsolute));
        }

        /// <summary>
        /// Copies the branded logo path and the three IT support contact values into the bindable
        /// properties, replacing any earlier values.
        /// </summary>
        public void SetCobrandingAssets(PlatformWsAssetsDto platformWsAssets, string legalTextViewer)
        {
            LogoPath = platformWsAssets.WorkSpaceBrandedUrlFullPath;
            ItSupportUrl = platformWsAssets.ItSupportUrl;
            ItSupportEmailAddress = platformWsAssets.ItSupportEmailAddress;
            ItSupportPhoneNumber = platformWsAssets.ItSupportPhoneNumber;
        }

        /// <summary>
        /// Passes whatever SecurePassword holds at the moment the command fires; if nothing has
        /// assigned it, the presenter receives null.
        /// </summary>
        private void OnRegisterClicked()
        {
            Presenter.EnteredPin(SecurePassword);
        }

        private void ReturnToRegisterPage()
        {
            Presenter.NavigateToRegisterUseCase();
        }

        private void OpenItSupportUrl()
        {
            OpenUrl(ItSupportUrl);
        }

        private void OpenItSupportEmailAddress()
        {
            OpenMail(ItSupportEmailAddress);
        }

        private void OpenUrl(string url)
        {
            try
            {
                var processUrl = url;

                if (!Uri.IsWellFormedUriString(processUrl, UriKind.Absolute))
                {
                    processUrl = Uri.EscapeUriString($"http://{processUrl}");
                }

                WindowsDevice.ExecuteUrl(processUrl);
            }
            catch (Exception ex)
            {
                // Failures from validating, escaping or launching the URL are logged here rather
                // than rethrown.
                Log.Error($"Error occurred opening IT support url", ex);
            }
        }

        private void OpenMail(string url)
        {
            try
            {
                // The address is prefixed with mailto: and escaped. Unlike OpenUrl, there is no
                // check that the result is well formed, and any failure is only logged.
                WindowsDevice.ExecuteUrl(Uri.EscapeUriString($"mailto:{url}"));
            }
            catch (Exception ex)
            {
                Log.Error($"Error occurred opening IT support email address", ex);
            }
        }
    }
}
