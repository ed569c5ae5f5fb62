using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Autofac;
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Windows.Infrastructure.Dialog
{
    /// <summary>
    /// Opens one dialog per presenter type: a second request brings the open one to the front.
    /// The subclass builds the window; this class pairs the view model with its presenter before,
    /// and sets the first title and the close check and shows the window after.
    /// </summary>
    public abstract class BaseDialogService : IDialogService
    {
        private readonly Dictionary<Type, Window> _openDialogs = new Dictionary<Type, Window>();

        /// <summary>
        /// Where view models and presenters come from; set by the composition root.
        /// </summary>
        public ILifetimeScope Scope { get; set; }

        public void ShowDialog<TViewModel, TPresenter, TPresenterInput, TPresenterOutput>(bool isModalDialog = true, Action<TViewModel, TPresenter> action = null, bool shouldHideClose = false)
            where TViewModel : DialogViewModelBase<TPresenterInput>, TPresenterOutput
            where TPresenter : PresenterBase<TPresenterOutput>, TPresenterInput
            where TPresenterInput : class, IPresenterInputBase
            where TPresenterOutput : class, IPresenterOutputBase
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (_openDialogs.TryGetValue(typeof(TPresenter), out var open))
                {
                    open.Activate();
                    return;
                }

                var viewModel = Scope.Resolve<TViewModel>();
                var presenter = Scope.Resolve<TPresenter>();
                viewModel.Presenter = presenter;
                presenter.SetPresenterOutput(viewModel);
                action?.Invoke(viewModel, presenter);
                ShowDialog<TViewModel, TPresenter, TPresenterInput, TPresenterOutput>(viewModel, presenter, shouldHideClose);

                var dialog = Application.Current.Windows.OfType<DialogWindow>().Last(w => w.DataContext == viewModel);
                dialog.SetTitle(viewModel.DialogTitle);
                dialog.SetWindowShouldCloseCallBack(viewModel.WindowShouldClose);
                dialog.Owner = Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive && w != dialog);
                _openDialogs[typeof(TPresenter)] = dialog;
                if (isModalDialog)
                {
                    dialog.ShowDialog();
                }
                else
                {
                    dialog.Show();
                }
            });
        }

        public void DeregisterDialog(Type presenterType)
        {
            _openDialogs.Remove(presenterType);
        }

        protected abstract void ShowDialog<TViewModel, TPresenter, TPresenterInput, TPresenterOutput>(TViewModel viewModel, TPresenter presenter, bool shouldHideClose)
            where TViewModel : DialogViewModelBase<TPresenterInput>, TPresenterOutput
            where TPresenter : PresenterBase<TPresenterOutput>, TPresenterInput
            where TPresenterInput : class, IPresenterInputBase
            where TPresenterOutput : class, IPresenterOutputBase;
    }
}
