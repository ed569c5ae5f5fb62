using System;
using System.IO;
using System.Threading.Tasks;
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.AboutWorkspaceUseCase
{
    /// <summary>
    /// Shows the client's version and release date, and the credits page shipped with the
    /// client's assets.
    /// </summary>
    public class AboutWorkspacePresenter : PresenterBase<IAboutWorkspacePresenterOutput>, IAboutWorkspacePresenterInput
    {
        public const string CreditsFileName = "credits.html";

        private readonly IDevice _device;

        public AboutWorkspacePresenter(IDevice device)
        {
            _device = device;
        }

        public override Task BeginUseCase()
        {
            Output.SetVersion(_device.ProductVersion, _device.ClientReleaseDate);
            Output.SetCreditsUrl(new Uri(Path.Combine(_device.AssetsDirectory, CreditsFileName)).AbsoluteUri);
            return Task.CompletedTask;
        }
    }
}
