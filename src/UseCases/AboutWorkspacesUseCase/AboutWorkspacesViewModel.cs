using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.AboutWorkspaceUseCase;
using WorkSpacesClient.Windows.Infrastructure.Dialog;
using WorkSpacesClient.Windows.UseCases.AboutWorkspacesUseCase.CreditsViewerUseCase;

namespace WorkSpacesClient.Windows.UseCases.AboutWorkspacesUseCase
{
    /// <summary>
    /// The about dialog: version, release date, and the credits page in the view's viewer.
    /// </summary>
    public class AboutWorkspacesViewModel : DialogViewModelBase<IAboutWorkspacePresenterInput>, IAboutWorkspacePresenterOutput
    {
        private string _version;
        private string _releaseDate;
        private ICreditViewer _creditViewer;

        public override string DialogTitle => LocalizedStrings.MENU_ABOUT;

        public string Version
        {
            get => _version;
            private set => Set(() => Version, ref _version, value);
        }

        public string ReleaseDate
        {
            get => _releaseDate;
            private set => Set(() => ReleaseDate, ref _releaseDate, value);
        }

        /// <summary>
        /// The view hands over its viewer when it gets this view model, before the use case begins.
        /// </summary>
        public void SetCreditViewer(ICreditViewer creditViewer)
        {
            _creditViewer = creditViewer;
        }

        public void SetVersion(string version, string releaseDate)
        {
            Version = version;
            ReleaseDate = releaseDate;
        }

        public void SetCreditsUrl(string creditsUrl)
        {
            _creditViewer?.LoadPage(creditsUrl);
        }
    }
}
