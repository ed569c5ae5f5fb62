namespace WorkSpacesClient.Common.UseCases.SessionEndedUseCase
{
    public interface ISessionEndedRouter
    {
        /// <summary>
        /// Signs in again and reconnects to the desktop.
        /// </summary>
        void NavigateToReconnect();

        void NavigateToLogin();

        void NavigateToRegistration();
    }
}
