/*
 * Routes the sign-in flow to its next screen by asking the navigation service for a view model and
 * presenter pair. Each route passes the data that presenter needs through a callback that receives
 * the view model and the presenter. Most routes are a single navigation. The WarpDrive route picks
 * one of three screens from three inputs: the current session's region, a command-line flag, and
 * whether the previous session's cached credentials are complete. The session manager and
 * command-line gateway are only read here.
 */
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.Authenticate;
using WorkSpacesClient.Common.UseCases.Authenticate.AuthDelegation;
using WorkSpacesClient.Common.UseCases.Authenticate.DeviceAuthentication;
using WorkSpacesClient.Common.UseCases.Authenticate.Reauthenticate;
using WorkSpacesClient.Common.UseCases.Authenticate.Reconnect;
using WorkSpacesClient.Common.UseCases.Authenticate.SSOAuthentication;
using WorkSpacesClient.Common.UseCases.Authenticate.WarpDriveAuthentication;
using WorkSpacesClient.Common.UseCases.BeginPreSessionUseCase;
using WorkSpacesClient.Common.UseCases.CommonGateways;
using WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor.Methods;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;
using WorkSpacesClient.Common.UseCases.PreferencesUseCase;
using WorkSpacesClient.Common.UseCases.PrepareWorkspaceUseCase;
using WorkSpacesClient.Common.UseCases.RegistrationUseCase;
using WorkSpacesClient.Common.UseCases.StartupUseCase;
using WorkSpacesClient.Windows;
using WorkSpacesClient.Windows.Infrastructure;
using WorkSpacesClient.Windows.UseCases.Authenticate.AuthDelegation;
using WorkSpacesClient.Windows.UseCases.Authenticate.DeviceAuthentication;
using WorkSpacesClient.Windows.UseCases.Authenticate.Reauthenticate;
using WorkSpacesClient.Windows.UseCases.Authenticate.Reconnect;
using WorkSpacesClient.Windows.UseCases.Authenticate.SSOAuthentication;
using WorkSpacesClient.Windows.UseCases.Authenticate.WarpDriveAuthentication;
using WorkSpacesClient.Windows.UseCases.Authenticate.WarpDriveAuthentication.DCAWarpDriveAuthentication;
using WorkSpacesClient.Windows.UseCases.BeginPreSessionUseCase;
using WorkSpacesClient.Windows.UseCases.ErrorUseCase;
using WorkSpacesClient.Windows.UseCases.PrepareWorkspaceUseCase;
using WorkSpacesClient.Windows.UseCases.RegistrationUseCase;

namespace WorkSpacesClient.Windows.UseCases.Authenticate
{
  public class AuthenticateRouter : IAuthenticateRouter
  {
    private readonly INavigationService _navigationService;
    /// <summary>
    /// Read for the current session's region and cached credentials. May have no current session,
    /// which the null-conditional reads allow for.
    /// </summary>
    private readonly ISessionManager _sessionManager;
    /// <summary>
    /// Only its DisableCEF flag is consulted, when choosing the WarpDrive screen.
    /// </summary>
    private readonly CliGateway _cli;

    public AuthenticateRouter(
      INavigationService navigationService,
      ISessionManager sessionManager,
      CliGateway cli)
    {
      _navigationService = navigationService;
      _sessionManager = sessionManager;
      _cli = cli;
    }

    public void NavigateToAuthenticationCompleteUseCase()
    {
      _navigationService.NavigateTo<PrepareWorkspaceViewModel, PrepareWorkspacePresenter,
        IPrepareWorkspacePresenterInput, IPrepareWorkspacePresenterOutput>();
    }

    /// <summary>
    /// Carries the successful WarpDrive credentials into the pre-session presenter before that
    /// screen takes over.
    /// </summary>
    public void NavigateToBeginPreSessionUseCase(WarpdriveSuccessAuthCredentials wsc)
    {
      _navigationService
        .NavigateTo<BeginPreSessionViewModel, BeginPreSessionPresenter, IBeginPreSessionPresenterInput, IBeginPreSessionPresenterOutput>(
          (vm, p) =>
          {
            p.SetWarpDriveAuthInfo(wsc);
          });
    }

    public void NavigateToRegisterUseCase()
    {
      _navigationService.NavigateTo<RegistrationViewModel, RegistrationPresenter,
        IRegistrationPresenterInput, IRegistrationPresenterOutput>();
    }

    public void NavigateToReauthenticate()
    {
      _navigationService.NavigateTo<ReauthenticateViewModel, ReauthenticatePresenter,
        IReauthenticatePresenterInput, IReauthenticatePresenterOutput>((vm, p) =>
        {
          // A new reauthentication method object is created for every navigation, so no state
          // carries over from an earlier visit.
          p.Initialise(new ReauthenticateAuthenticationMethod());
        });
    }

    /// <summary>
    /// Checks run in a fixed order. An air-gapped region or the DisableCEF flag wins first. Next,
    /// incomplete cached credentials send the user to delegation, unless the config is exactly
    /// AuthProcessConfig. Every other case gets the standard WarpDrive screen.
    /// </summary>
    public void NavigateToWarpDrive(WarpDriveAuthenticationMethod method, StartUpConfigDto startUpConfigDto)
    {
      // Both conditions switch only the view model to the DCA variant; the presenter type and its
      // initialisation stay the same as the standard path.
      if (Region.IsAirGapped(_sessionManager.CurrentSession?.RegistrationCode.Region.Name) || _cli.DisableCEF)
      {
        _navigationService.NavigateTo<DCAWarpDriveAuthenticationViewModel, WarpDriveAuthenticationPresenter,
          IWarpDriveAuthenticationPresenterInput, IWarpDriveAuthenticationPresenterOutput>(
          (vm, p) =>
          {
            p.Initialise(method, startUpConfigDto);
          });
        return;
      }

      if (PreviousSessionCredentialsEmpty())
      {
        // The check compares exact runtime types, so a subclass of AuthProcessConfig does not
        // count as a match. A null startUpConfigDto gives null, which differs from the type and so
        // also leads to delegation.
        if (startUpConfigDto?.GetType() != typeof(AuthProcessConfig))
        {
          _navigationService
            .NavigateTo<AuthDelegationViewModel, AuthDelegationPresenter, IAuthDelegationPresenterInput, IAuthDelegationPresenterOutput>(
              (vm, p) =>
              {
                p.Initialise(method, startUpConfigDto);
              });
          return;
        }
      }

      // Reached when the cached credentials are complete, or when they are incomplete but the
      // config is exactly AuthProcessConfig.
      _navigationService
        .NavigateTo<WarpDriveAuthenticationViewModel, WarpDriveAuthenticationPresenter,
          IWarpDriveAuthenticationPresenterInput, IWarpDriveAuthenticationPresenterOutput>(
          (vm, p) =>
          {
            p.Initialise(method, startUpConfigDto);
          });
    }

    public void NavigateToSSO(SSOAuthenticationMethod method, StartUpConfigDto startUpConfigDto)
    {
      _navigationService.NavigateTo<SSOAuthenticationViewModel,
        SSOAuthenticationPresenter,
        ISSOAuthenticationPresenterInput,
        ISSOAuthenticationPresenterOutput>
      ((vm,
        p) =>
      {
        p.Initialise(method, startUpConfigDto);
      });
    }

    public void NavigateToReconnect(ReconnectAuthenticationMethod method)
    {
      _navigationService
        .NavigateTo<ReconnectViewModel, ReconnectPresenter, IReconnectPresenterInput, IReconnectPresenterOutput>(
          (vm, p) =>
          {
            p.Initialise(method);
          });
    }

    public void NavigateToDeviceAuth(DeviceAuthenticationMethod method, StartUpConfigDto startUpConfigDto)
    {
      _navigationService
        .NavigateTo<DeviceAuthenticationViewModel, DeviceAuthenticationPresenter, IDeviceAuthenticationPresenterInput,
          IDeviceAuthenticationPresenterOutput>((vm, p) =>
        {
          p.Initialise(method, startUpConfigDto);
        });
    }

    public void NavigateToErrorUseCase(ErrorContextDto context)
    {
      _navigationService.NavigateTo<ErrorViewModel, ErrorPresenter, IErrorPresenterInput, IErrorPresenterOutput>(
        (vm, p) =>
        {
          p.SetErrorContext(context);
        });
    }

    /// <summary>
    /// Returns false only when username and password are both cached and no auth code is cached.
    /// With username and password set and an auth code present, it returns true; with no session,
    /// the null-conditionals yield null and it returns true.
    /// </summary>
    private bool PreviousSessionCredentialsEmpty()
    {
      if (_sessionManager.CurrentSession?.CachedUsername != null)
      {
        if (_sessionManager.CurrentSession?.CachedPassword != null)
        {
          return (_sessionManager.CurrentSession?.CachedAuthCode == null);
        }
      }
      return true;
    }
  }
}
