/*
 * A disposable viewer that loads the credits page from a URL.
 */
using System;

namespace WorkSpacesClient.Windows.UseCases.AboutWorkspacesUseCase.CreditsViewerUseCase
{
    public interface ICreditViewer : IDisposable
    {
        void LoadPage(string creditUrl);
    }
}
