/*
 * Base for dialog view models: it keeps the dialog window it is given and sets the window title to
 * DialogTitle each time the shared localization manager raises PropertyChanged. The subscription
 * is added in the constructor and removed only in OnDispose, so as long as OnDispose has not run,
 * the manager keeps a reference to the view model.
 */
using System.ComponentModel;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Services.Localization;

namespace WorkSpacesClient.Windows.Infrastructure.Dialog
{
    /// <summary>
    /// Base for dialog view models. SetDialogWindow must run before CloseDialog, or _dialogWindow
    /// is null.
    /// </summary>
    public abstract class DialogViewModelBase<TPresenterInput> : WindowsViewModelBase<TPresenterInput> where TPresenterInput : class
    {
        private IDialogWindow _dialogWindow;
        
        public abstract string DialogTitle { get; }

        protected DialogViewModelBase()
        {
            // Subscribes to a shared manager until OnDispose.
            LocalizedStrings.LocalizationManager.PropertyChanged += OnLanguageChanged;
        }

        protected void OnLanguageChanged(object sender, PropertyChangedEventArgs e)
        {
            // A language change that comes before SetDialogWindow is ignored instead of failing.
            _dialogWindow?.SetTitle(DialogTitle);
        }

        public override void OnDispose()
        {
            LocalizedStrings.LocalizationManager.PropertyChanged -= OnLanguageChanged;
            base.OnDispose();
        }

        public virtual void SetDialogWindow(IDialogWindow dialogWindow)
        {
            _dialogWindow = dialogWindow;
        }

        protected void CloseDialog()
        {
            _dialogWindow.CloseWindow();
        }
    }
}
