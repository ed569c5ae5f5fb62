using System.Collections.Generic;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.CommonGateways;
using WorkSpacesClient.Common.UseCases.SettingUseCase;

namespace WorkSpacesClient.Common.UseCases.StartupUseCase
{
    /// <summary>
    /// The program's first presenter, begun by the program itself with its command line: runs the
    /// start-up wiring, then opens the first page the command line and the saved registrations
    /// call for.
    /// </summary>
    public class StartupPresenter
    {
        private readonly IStartupRouter _router;
        private readonly CliGateway _cliGateway;
        private readonly ISettingsInteractor _settingsInteractor;
        private readonly IStateManager _stateManager;

        public StartupPresenter(IStartupRouter router, CliGateway cliGateway, ISettingsInteractor settingsInteractor, IStateManager stateManager)
        {
            _router = router;
            _cliGateway = cliGateway;
            _settingsInteractor = settingsInteractor;
            _stateManager = stateManager;
        }

        public void BeginUseCase(IReadOnlyList<string> commandLineArgs)
        {
            _cliGateway.Parse(commandLineArgs);
            var config = _cliGateway.StartUpConfig;

            // A saved code means the client was registered in an earlier run; the menu reads it.
            var isRegistered = _settingsInteractor.GetRegistrations().Count > 0;
            _stateManager.UpdateState(WorkspaceAppState.Registered, isRegistered);

            _router.PerformStartupActions(config);

            if (config.IsAuthenticatorProcess)
            {
                Log.Info("Starting as the sign-in helper process");
                _router.NavigateToBeginAuthenticatorUseCase(config);
            }
            else if (_cliGateway.HomerunConfig != null)
            {
                Log.Info("Starting with the connection-test form");
                _router.NavigateToHighlanderHomerunConnection(_cliGateway.HomerunConfig);
            }
            else if (_cliGateway.IsDirectStreaming)
            {
                Log.Info("Starting to stream directly");
                _router.NavigateToHighlanderTripleStreaming();
            }
            else if (isRegistered)
            {
                _router.NavigateToBeginPreSessionUseCase(config);
            }
            else
            {
                _router.NavigateToRegisterUseCase(config);
            }
        }
    }
}
