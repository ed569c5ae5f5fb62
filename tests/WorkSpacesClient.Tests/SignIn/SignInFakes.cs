using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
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
    /// Records the calls made through an interface; answers defaults, a completed task, or Answers.
    /// </summary>
    public class Recorder<T> : DispatchProxy where T : class
    {
        public List<(string Name, object[] Args)> Calls { get; } = new List<(string, object[])>();

        public Dictionary<string, Func<object[], object>> Answers { get; } = new Dictionary<string, Func<object[], object>>();

        public T Proxy { get; private set; }

        public static Recorder<T> New()
        {
            var proxy = Create<T, Recorder<T>>();
            var recorder = (Recorder<T>)(object)proxy;
            recorder.Proxy = proxy;
            return recorder;
        }

        public int Count(string name) => Calls.Count(c => c.Name == name);

        public object[] Last(string name) => Calls.Last(c => c.Name == name).Args;

        protected override object Invoke(MethodInfo method, object[] args)
        {
            Calls.Add((method.Name, args));
            if (Answers.TryGetValue(method.Name, out var answer))
            {
                return answer(args);
            }

            var type = method.ReturnType;
            return type == typeof(Task) ? Task.CompletedTask : type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
        }
    }

    public class FakeTimers : ITimerService
    {
        private readonly List<Action> _pending = new List<Action>();

        public IDisposable RunOnce(TimeSpan delay, Action action)
        {
            _pending.Add(action);
            var recorder = Recorder<IDisposable>.New();
            recorder.Answers["Dispose"] = _ => _pending.Remove(action);
            return recorder.Proxy;
        }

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
            Sessions.CurrentSession = new Session { RegistrationCode = new Registration { Code = "TEST+ABC123", AuthenticationMethods = methods.ToList() } };
            Device.Answers["get_AssetsDirectory"] = _ => "/opt/client/Assets";
        }

        public SessionManager Sessions { get; } = new SessionManager();

        public StateManager States { get; } = new StateManager();

        public SettingsInteractor Settings { get; } = new SettingsInteractor(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "settings.json"));

        public CobrandingInteractor Cobranding { get; } = new CobrandingInteractor();

        public SignInStandIn SignIn { get; } = new SignInStandIn();

        public FakeTimers Timers { get; } = new FakeTimers();

        public Recorder<IDevice> Device { get; } = Recorder<IDevice>.New();

        public Recorder<IAuthenticateRouter> Router { get; } = Recorder<IAuthenticateRouter>.New();

        public Session Session => Sessions.CurrentSession;

        public bool IsAuthenticated => States.WorkspaceAppStates.TryGetValue(WorkspaceAppState.Authenticated, out var set) && set;
    }
}
