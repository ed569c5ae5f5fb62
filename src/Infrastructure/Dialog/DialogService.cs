/*
 * Opens a dialog window for a pair of presenter and view model, resolving the window from the
 * Autofac lifetime scope with the presenter type and the hide-close flag as constructor arguments.
 * The view model becomes the window's data context and is given the window, so it can later close
 * it or change its title. The presenter's use case starts when the window has loaded. The view
 * model and the presenter are disposed when the window closes.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using Autofac;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;

namespace WorkSpacesClient.Windows.Infrastructure.Dialog
{
    public class DialogService : BaseDialogService
    {
        private readonly ILifetimeScope _lifetimeScope;
        private readonly ViewToViewModelMapper _viewToViewModelMapper;

        public DialogService(ILifetimeScope lifetimeScope, ViewToViewModelMapper viewToViewModelMapper)
        {
            _lifetimeScope = lifetimeScope;
            _viewToViewModelMapper = viewToViewModelMapper;
        }

        protected override void ShowDialog<TViewModel, TPresenter, TPresenterInput, TPresenterOutput>(TViewModel viewModel, TPresenter presenter, bool shouldHideClose)
        {
            // The TypedParameter fills the constructor argument of type Type with the presenter's
            // runtime type, which DialogWindow keeps so that it can deregister the dialog when it
            // closes.
            DialogWindow dialog = _lifetimeScope.Resolve<DialogWindow>(
                new TypedParameter(typeof(Type), presenter.GetType()),
                new NamedParameter("shouldHideClose", shouldHideClose));
            dialog.DataContext = viewModel;
            viewModel.SetDialogWindow(dialog);
            _viewToViewModelMapper.MapViewModelToView(dialog, viewModel);

            // The presenter and view model are disposed only when the window closes. A failure is
            // logged and rethrown on the UI thread.
            dialog.Closed += (sender, args) =>
            {
                try
                {
                    viewModel.OnDispose();
                    presenter.Dispose();
                }
                catch (Exception ex)
                {
                    Log.Error($"Fatal Error caught in {GetType()} - Dispose of Presenter {presenter.GetType()} . {ex}");
                    throw;
                }
            };

            dialog.Loaded += async (sender, args) =>
            {
                try
                {
                    // ConfigureAwait(true) resumes on the captured UI context once the use case's
                    // task completes.
                    await presenter.BeginUseCase().ConfigureAwait(true);
                }
                catch (Exception ex)
                {
                    Log.Error($"Fatal Error caught in {GetType()} - BeginUseCase of Presenter {presenter.GetType()} . {ex}");
                    throw;
                }
            };
        }
    }
}
