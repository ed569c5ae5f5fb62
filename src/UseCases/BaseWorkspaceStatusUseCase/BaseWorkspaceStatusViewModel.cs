/*
 * Base view model for workspace status screens. It holds the bindable text, icon, visibility and
 * command properties, which a presenter fills through the output methods here. Its button and link
 * commands send the user back through the presenter's navigation methods. It starts with a
 * spinning status icon and all buttons and links hidden, then waits for the presenter to set
 * title, message, icon and actions.
 */
using System.Windows;
using System.Windows.Media;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Models;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases;
using WorkSpacesClient.Common.UseCases.BaseWorkspaceStatusUseCase;
using WorkSpacesClient.Common.UseCases.CoBrandingUseCase;
using WorkSpacesClient.Windows.Infrastructure;
using WorkSpacesClient.Windows.UI;

namespace WorkSpacesClient.Windows.UseCases.BaseWorkspaceStatusUseCase
{
  /// <summary>
  /// T is the presenter input type, whose navigation methods the commands call through Presenter.
  /// </summary>
  public class
    BaseWorkspaceStatusViewModel<T> : WindowsViewModelBase<T>, IBaseWorkspaceStatusPresenterOutput where T : class, IBaseWorkspaceStatusPresenterInput
  {
    public RelayCommand ChangeRegistrationCodeCommand { get; set; }
    public RelayCommand BackToPinPageCommand { get; set; }
    /// <summary>
    /// Only derived view models can assign the context action. This base class never sets it, so it
    /// stays null until one does.
    /// </summary>
    public RelayCommand ContextActionCommand
    {
      get => _contextActionCommand;
      protected set => Set(() => ContextActionCommand, ref _contextActionCommand, value);
    }
    public RelayCommand ReconnectCommand { get; set; }

    public RelayCommand BackToLoginCommand { get; private set; }

    public RelayCommand CancelCommand
    {
      get => _cancelCommand;
      // Not assigned in the constructor, so it stays null until a derived view model or other
      // caller sets it.
      set => Set(() => CancelCommand, ref _cancelCommand, value);
    }

    private Visibility _contextActionVisibility = Visibility.Hidden;
    private Visibility _reconnectVisibility = Visibility.Hidden;
    private Visibility _cancelVisibility = Visibility.Hidden;
    private Visibility _backToPinVisibility = Visibility.Hidden;
    private string _username;
    private string _registrationCode;
    private string _title;
    private string _message;
    private string _contextActionName;
    private string _reconnectName;
    private string _cancelName;
    /// <summary>
    /// Starts true to match the spinner icon set in the constructor, so the screen shows loading
    /// before the first update.
    /// </summary>
    private bool _isStatusIconSpinning = true;
    private Visibility _backToLoginVisibility = Visibility.Hidden;
    private Visibility _changeRegistrationVisibility = Visibility.Hidden;
    private ImageSource _iconImageSource;
    private string _topLogoPath;
    private RelayCommand _contextActionCommand;
    private RelayCommand _cancelCommand;

    protected const string STATUS_ICON_NAME = "StatusIcon";
    protected const string SUCCESS_ICON_NAME = "SuccessDrawingImage";
    protected const string ERROR_ICON_NAME = "ErrorDrawingImage";
    protected const string NO_NETWORK_ICON_NAME = "NoNetworkDrawingImage";
    protected const string SPINNER_ICON_NAME = "SpinnerDrawingImage";
    protected const string DISCONNECTED_ICON_NAME = "DisconnectedDrawingImage";
    protected const string INFO_ICON_NAME = "InfoDrawingImage";

    /// <summary>
    /// Creates the navigation commands up front so bindings have targets even while their links are
    /// hidden.
    /// </summary>
    public BaseWorkspaceStatusViewModel()
    {
      ChangeRegistrationCodeCommand = new RelayCommand(ReturnToRegistrationPage);
      BackToLoginCommand = new RelayCommand(ReturnToLoginPage);
      BackToPinPageCommand = new RelayCommand(ReturnToPinPage);
      ReconnectCommand = new RelayCommand(ReturnToReconnectPage);

      //Activate loading screen while waiting to be updated.
      SetStatusIcon(SPINNER_ICON_NAME, true);
    }

    public string TopLogoPath
    {
      get => _topLogoPath;
      set => Set(() => TopLogoPath, ref _topLogoPath, value);
    }

    public bool IsStatusIconSpinning
    {
      get => _isStatusIconSpinning;
      set => Set(() => IsStatusIconSpinning, ref _isStatusIconSpinning, value);
    }

    public Visibility ContextActionVisibility
    {
      get => _contextActionVisibility;
      set => Set(() => ContextActionVisibility, ref _contextActionVisibility, value);
    }

    public Visibility ReconnectVisibility
    {
      get => _reconnectVisibility;
      set => Set(() => ReconnectVisibility, ref _reconnectVisibility, value);
    }

    public Visibility BackToLoginVisibility
    {
      get => _backToLoginVisibility;
      set => Set(() => BackToLoginVisibility, ref _backToLoginVisibility, value);
    }

    public Visibility BackToPinVisibility
    {
      get => _backToPinVisibility;
      set => Set(() => BackToPinVisibility, ref _backToPinVisibility, value);
    }

    public Visibility ChangeRegistrationVisibility
    {
      get => _changeRegistrationVisibility;
      set => Set(() => ChangeRegistrationVisibility, ref _changeRegistrationVisibility, value);
    }

    public Visibility CancelVisibility
    {
      get => _cancelVisibility;
      set => Set(() => CancelVisibility, ref _cancelVisibility, value);
    }

    public string Username
    {
      get => _username;
      set =>
        Set(
          () => Username,
          ref _username,
          value);
    }

    public string RegistrationCode
    {
      get => _registrationCode;
      set =>
        Set(
          () => RegistrationCode,
          ref _registrationCode,
          value);
    }

    public string Title
    {
      get => _title;
      set =>
        Set(
          () => Title,
          ref _title,
          value);
    }

    public string Message
    {
      get => _message;
      set =>
        Set(
          () => Message,
          ref _message,
          value);
    }

    public string ContextActionName
    {
      get => _contextActionName;
      set =>
        Set(
          () => ContextActionName,
          ref _contextActionName,
          value);
    }

    public string ReconnectName
    {
      get => _reconnectName;
      set =>
        Set(
          () => ReconnectName,
          ref _reconnectName,
          value);
    }

    public string CancelName
    {
      get => _cancelName;
      set =>
        Set(
          () => CancelName,
          ref _cancelName,
          value);
    }

    public ImageSource IconImageSource
    {
      get => _iconImageSource;
      set =>
        Set(
          () => IconImageSource,
          ref _iconImageSource,
          value);
    }

    public void SetRegistrationCode(string registrationCode)
    {
      RegistrationCode = registrationCode;
    }

    public void SetUsername(string username)
    {
      Username = username;
    }

    /// <summary>
    /// Shows the message with the error icon and stops the spinner. Button and link visibility are
    /// left unchanged, so the presenter must set any actions separately.
    /// </summary>
    public void ShowErrorWithoutRetry(string localizedMessage)
    {
      SetMessage(localizedMessage);
      SetStatusIcon(ERROR_ICON_NAME);
    }

    public void ShowErrorWithRetry(string localizedMessage)
    {
      SetMessage(localizedMessage);
      SetStatusIcon(ERROR_ICON_NAME);
    }

    private void ReturnToLoginPage()
    {
      Presenter.NavigateToBeginPreSessionUseCase();
    }

    private void ReturnToPinPage()
    {
      Presenter.NavigateToPinPage();
    }

    private void ReturnToRegistrationPage()
    {
      Presenter.NavigateToRegistrationUseCase();
    }

    private void ReturnToReconnectPage()
    {
      Presenter.NavigateToReconnectUseCase();
    }

    /// <summary>
    /// Every call without isSpinning stops the spinner, so only a loading state should pass true.
    /// FindResource throws when the key is missing; the error is logged and the previous icon
    /// stays. A resource of another type gives a null icon through the as cast.
    /// </summary>
    protected void SetStatusIcon(string icon_name, bool isSpinning = false)
    {
      IsStatusIconSpinning = isSpinning;
      try
      {
        IconImageSource = Application.Current.FindResource(icon_name) as ImageSource;
      }
      catch (System.Exception e)
      {
        Log.Debug("Status icon failed to load: {0}", e.Message);
      }
    }

    public void SetMessage(string message)
    {
      Message = message;
    }

    public void SetTitle(string title)
    {
      Title = title;
    }

    public void ShowErrorIcon()
    {
      SetStatusIcon(ERROR_ICON_NAME);
    }

    /// <summary>
    /// Cancel is set Hidden here, keeping its layout space. SetCancelButton instead collapses the
    /// reconnect button, which frees that space.
    /// </summary>
    public void SetReconnectButton()
    {
      CancelVisibility = Visibility.Hidden;
      ReconnectVisibility = Visibility.Visible;
      ReconnectName = LocalizedStrings.RECONNECT;
    }

    /// <summary>
    /// Virtual so derived status screens can change how the cancel action is shown.
    /// </summary>
    public virtual void SetCancelButton()
    {
      ReconnectVisibility = Visibility.Collapsed;
      CancelVisibility = Visibility.Visible;
      CancelName = LocalizedStrings.CANCEL_BUTTON;
    }

    public void SetLoginLink()
    {
      // A new command replaces the constructor's one on each call; both do the same thing.
      BackToLoginCommand = new RelayCommand(ReturnToLoginPage);
      BackToLoginVisibility = Visibility.Visible;
    }

    public void SetChangeRegistrationLink()
    {
      ChangeRegistrationCodeCommand = new RelayCommand(ReturnToRegistrationPage);
      ChangeRegistrationVisibility = Visibility.Visible;
    }

    /// <summary>
    /// The context action and back-to-PIN visibilities are left unchanged by this reset.
    /// </summary>
    public void HideActionButtonsAndLinks()
    {
      ReconnectVisibility = Visibility.Hidden;
      CancelVisibility = Visibility.Hidden;
      ChangeRegistrationVisibility = Visibility.Hidden;
      BackToLoginVisibility = Visibility.Hidden;
    }

    public void HideActionButton()
    {
      ReconnectVisibility = Visibility.Hidden;
      CancelVisibility = Visibility.Hidden;
    }

    /// <summary>
    /// Requires non-null assets, since the branded path is read without a check.
    /// </summary>
    public void SetWsAssets(PlatformWsAssetsDto assets)
    {
      TopLogoPath = assets.WorkSpaceBrandedUrlFullPath;
    }
  }
}
