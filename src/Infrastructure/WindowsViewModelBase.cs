using System.Windows;
using GalaSoft.MvvmLight;

namespace WorkSpacesClient.Windows.Infrastructure
{
    /// <summary>
    /// Base of every page and dialog view model. The navigation and dialog services set the
    /// presenter before the use case begins, and call OnDispose when the page is left.
    /// </summary>
    public abstract class WindowsViewModelBase<TPresenterInput> : ViewModelBase where TPresenterInput : class
    {
        public TPresenterInput Presenter { get; set; }

        /// <summary>
        /// The window that hosts the pages, for views whose title bar drives it.
        /// </summary>
        public Window ParentWindow => Application.Current?.MainWindow;

        public virtual void OnDispose()
        {
            Cleanup();
        }

        /// <summary>
        /// Asked when the hosting dialog is about to close; false keeps it open.
        /// </summary>
        public virtual bool WindowShouldClose()
        {
            return true;
        }
    }
}
