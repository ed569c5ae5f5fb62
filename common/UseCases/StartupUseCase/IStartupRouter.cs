namespace WorkSpacesClient.Common.UseCases.StartupUseCase
{
    public interface IStartupRouter
    {
        void NavigateToRegisterUseCase(StartUpConfigDto dto = null);

        void NavigateToBeginPreSessionUseCase(StartUpConfigDto dto = null);

        void NavigateToBeginAuthenticatorUseCase(StartUpConfigDto dto);

        void NavigateToHighlanderHomerunConnection(HomerunConfig dto);

        void NavigateToHighlanderTripleStreaming();

        /// <summary>
        /// One-time wiring before the first page: metrics, menu, health checks.
        /// </summary>
        void PerformStartupActions(StartUpConfigDto dto);
    }
}
