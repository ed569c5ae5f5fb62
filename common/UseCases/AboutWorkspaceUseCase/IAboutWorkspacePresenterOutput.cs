using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.AboutWorkspaceUseCase
{
    public interface IAboutWorkspacePresenterOutput : IPresenterOutputBase
    {
        void SetVersion(string version, string releaseDate);

        /// <summary>
        /// The address of the credits page, which the view loads into its credits viewer.
        /// </summary>
        void SetCreditsUrl(string creditsUrl);
    }
}
