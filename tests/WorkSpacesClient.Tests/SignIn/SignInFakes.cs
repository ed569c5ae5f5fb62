using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ServiceStandIn;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Services.TimerService;
using WorkSpacesClient.Common.UseCases.Authenticate;
using WorkSpacesClient.Common.UseCases.CoBrandingUseCase;
using WorkSpacesClient.Common.UseCases.SettingUseCase;

namespace WorkSpacesClient.Tests.SignIn
{
    /// <summary>
    /// Timer service whose callbacks run only when FireAll is called, whatever the delay, so
    /// time-out paths can be driven step by step.
    /// </summary>
    public class FakeTimers : ITimerService
    {
        private readonly List<Action> _pending = new List<Action>();

        public IDisposable RunOnce(TimeSpan delay, Action action)
        {
            _pending.Add(action);
            var recorder = Recorder<IDisposable>.New();
            // Disposing the returned handle takes the action off the pending list, so a cancelled
            // timer does not run on a later FireAll; if the same action was queued twice, one
            // Dispose removes only one entry.
            recorder.Answers["Dispose"] = _ => _pending.Remove(action);
            return recorder.Proxy;
        }

        /// <summary>
        /// Iterates a copy, so callbacks that cancel or queue timers do not change the list being
        /// walked; fired actions stay pending and run again on the next FireAll.
        /// </summary>
        public void FireAll() => _pending.ToList().ForEach(a => a());
    }

    /// <summary>
    /// A session, real settings in a temporary file, the sign-in stand-in, recording router and device.
    /// </summary>
    public class SignInWorld
    {
        public const string GoodUser = "alice";
        public const string GoodPassword = "Correct-Horse-7";

        public SignInWorld(params string[] methods)
        {
            // Each world starts with a current session whose registration lists the given methods;
            // tests that need no session set CurrentSession to null in an object initializer,
            // which runs after this constructor.
            Sessions.CurrentSession = new Session { RegistrationCode = new Registration { Code = "TEST+ABC123", AuthenticationMethods = methods.ToList() } };
            // Presenters that read the device's assets directory get this fixed path.
            Device.Answers["get_AssetsDirectory"] = _ => "/opt/client/Assets";
        }

        public SessionManager Sessions { get; } = new SessionManager();

        public StateManager States { get; } = new StateManager();

        /// <summary>
        /// A random directory name gives each world its own settings file, so saved registrations
        /// do not carry over between tests.
        /// </summary>
        public SettingsInteractor Settings { get; } = new SettingsInteractor(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "settings.json"));

        public CobrandingInteractor Cobranding { get; } = new CobrandingInteractor();

        public SignInStandIn SignIn { get; } = new SignInStandIn();

        public FakeTimers Timers { get; } = new FakeTimers();

        public Recorder<IDevice> Device { get; } = Recorder<IDevice>.New();

        public Recorder<IAuthenticateRouter> Router { get; } = Recorder<IAuthenticateRouter>.New();

        public Session Session => Sessions.CurrentSession;

        /// <summary>
        /// True only when the state manager holds an Authenticated entry set to true; a missing
        /// entry counts as not authenticated.
        /// </summary>
        public bool IsAuthenticated => States.WorkspaceAppStates.TryGetValue(WorkspaceAppState.Authenticated, out var set) && set;
    }
}
