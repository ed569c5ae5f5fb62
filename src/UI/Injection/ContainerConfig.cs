using System.Linq;
using System.Text.RegularExpressions;
using Autofac;
using ServiceStandIn;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.InSession;
using WorkSpacesClient.Common.UseCases.MenuUseCase;
using WorkSpacesClient.Windows.Infrastructure;
using WorkSpacesClient.Windows.Infrastructure.Dialog;
using WorkSpacesClient.Windows.ipc;
using WorkSpacesClient.Windows.InSession;
using WorkSpacesClient.Windows.InSession.Highlander;
using WorkSpacesClient.Windows.InSession.Pcoip;
using WorkSpacesClient.Windows.UseCases.CommonInteractors;
using WorkSpacesClient.Windows.UseCases.DesktopDeviceRedirectionUseCase;
using WorkSpacesClient.Windows.UseCases.MenuUseCase;
using WorkSpacesClient.Windows.WindowManager;

namespace WorkSpacesClient.Windows.UI.Injection
{
    /// <summary>
    /// The composition root. By convention: Common interactors, managers, gateways, services,
    /// checkers and events are one instance each, as themselves and behind their interfaces; the
    /// service stand-ins (every class of theirs that implements a Common interface) take the
    /// outside services' place behind the gateway interfaces; view
    /// models and presenters are built for each page or dialog and disposed by the service that
    /// shows them; routers are built where needed. The classes named below are registered
    /// after the conventions and so override them.
    /// </summary>
    public static class ContainerConfig
    {
        public static IContainer Build()
        {
            var builder = new ContainerBuilder();
            var common = typeof(PresenterBase<>).Assembly;
            var windows = typeof(ContainerConfig).Assembly;

            builder.RegisterAssemblyTypes(common).Where(t => Regex.IsMatch(t.Name, "(Interactor|Manager|Gateway|Service|Checker|Event)$"))
                .AsSelf().AsImplementedInterfaces().SingleInstance();
            builder.RegisterAssemblyTypes(typeof(AuthCodes).Assembly).Where(t => t.GetInterfaces().Any(i => i.Assembly == common))
                .AsImplementedInterfaces().SingleInstance();
            builder.RegisterAssemblyTypes(common).Where(t => t.Name.EndsWith("Presenter")).AsSelf().ExternallyOwned();
            builder.RegisterAssemblyTypes(windows).Where(t => t.Name.EndsWith("ViewModel")).AsSelf().ExternallyOwned();
            builder.RegisterAssemblyTypes(windows).Where(t => t.Name.EndsWith("Router")).AsImplementedInterfaces();

            // The start-up wiring casts these services to the classes, so all users share one.
            builder.RegisterType<MenuPresenter>().AsSelf().As<IMenuPresenterInput>().SingleInstance();
            builder.RegisterType<MenuCoordinator>().AsSelf().As<IMenuPresenterOutput>().SingleInstance();
            builder.RegisterType<WpfWindowManager>().AsSelf().AsImplementedInterfaces().SingleInstance();

            builder.RegisterType<MainWindow>().As<IMainWindow>().SingleInstance();
            builder.RegisterType<NavigationService>().As<INavigationService>().SingleInstance();
            builder.RegisterType<ViewToViewModelMapper>().AsSelf().SingleInstance();
            builder.RegisterType<DialogService>().AsSelf().As<IDialogService>().SingleInstance()
                .OnActivated(e => e.Instance.Scope = e.Context.Resolve<ILifetimeScope>());
            builder.RegisterType<DialogWindow>().AsSelf();
            builder.RegisterType<DispatcherMainThread>().As<IMainThread>().SingleInstance();
            builder.RegisterType<AuthDelegatorClient>().AsSelf().SingleInstance();

            builder.RegisterType<WindowsSessionFactory>().AsSelf().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<WindowsPcoipProtocolAdapter>().AsSelf();
            builder.RegisterType<WindowsHighlanderProtocolAdapter>().AsSelf();
            builder.RegisterType<HighlanderPluginLoader>().AsSelf();
            builder.RegisterType<UsbDevicesWatcher>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<SessionRedirectableDevices>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<WindowsDevice>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<WindowsTimeZoneService>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<WorkSpacesClient.Windows.Infrastructure.Diagnostics.PerformanceCounter>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<WindowsDeviceInformationInteractor>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<WmiInteractor>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<WindowsThinClient>().AsImplementedInterfaces().SingleInstance();

            return builder.Build();
        }
    }
}
