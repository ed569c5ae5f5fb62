using WorkSpacesClient.Common.Protocol;

namespace WorkSpacesClient.Common.InSession
{
    public interface IInSessionRouter
    {
        /// <summary>
        /// Called once the session windows are gone: shows the main window again with the
        /// session-ended page for the reason.
        /// </summary>
        void NavigateToSessionEndedUseCase(DisconnectReason reason);
    }
}
