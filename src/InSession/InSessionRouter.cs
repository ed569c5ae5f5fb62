using System.Windows;
using WorkSpacesClient.Common.InSession;
using WorkSpacesClient.Common.Protocol;
using WorkSpacesClient.Common.UseCases.SessionEndedUseCase;
using WorkSpacesClient.Windows.Infrastructure;
using WorkSpacesClient.Windows.UseCases.SessionEndedUseCase;

namespace WorkSpacesClient.Windows.InSession
{
    /// <summary>
    /// After a session: the main window, hidden while streaming, comes back with the
    /// session-ended page for the reason.
    /// </summary>
    public class InSessionRouter : IInSessionRouter
    {
        private readonly INavigationService _navigationService;

        public InSessionRouter(INavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public void NavigateToSessionEndedUseCase(DisconnectReason reason)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                Application.Current.MainWindow?.Show();
                Application.Current.MainWindow?.Activate();
            });
            _navigationService.NavigateTo<SessionEndedViewModel, SessionEndedPresenter,
                ISessionEndedPresenterInput, ISessionEndedPresenterOutput>((vm, p) => p.SetDisconnectReason(reason));
        }
    }
}
