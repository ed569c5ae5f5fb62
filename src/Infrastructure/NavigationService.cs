/*
 * Keeps one piece of state between calls: the action that disposes the page now shown, which each
 * navigation runs and then replaces. The caller's thread waits on the UI dispatcher only until
 * Show reaches its first incomplete await, and the rest of BeginUseCase continues on the UI thread
 * afterwards.
 */
using System;
using System.Windows;
using Autofac;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;

namespace WorkSpacesClient.Windows.Infrastructure
{
    /// <summary>
    /// Shows pages in the main window, on the UI thread: builds the view model and the presenter,
    /// pairs them, runs the caller's setup, shows the view, leaves the previous page (its
    /// presenter and view model are disposed) and then begins the use case.
    /// </summary>
    public class NavigationService : INavigationService
    {
        private readonly ILifetimeScope _scope;
        private readonly IMainWindow _mainWindow;
        private readonly ViewToViewModelMapper _mapper;
        /// <summary>
        /// Null before the first navigation, so the first page has nothing to leave.
        /// </summary>
        private Action _leaveCurrentPage;

        public NavigationService(ILifetimeScope scope, IMainWindow mainWindow, ViewToViewModelMapper mapper)
        {
            _scope = scope;
            _mainWindow = mainWindow;
            _mapper = mapper;
        }

        public void NavigateTo<TViewModel, TPresenter, TPresenterInput, TPresenterOutput>()
            where TViewModel : WindowsViewModelBase<TPresenterInput>, TPresenterOutput
            where TPresenter : PresenterBase<TPresenterOutput>, TPresenterInput
            where TPresenterInput : class, IPresenterInputBase
            where TPresenterOutput : class, IPresenterOutputBase
        {
            NavigateTo<TViewModel, TPresenter, TPresenterInput, TPresenterOutput>(null);
        }

        public void NavigateTo<TViewModel, TPresenter, TPresenterInput, TPresenterOutput>(Action<TViewModel, TPresenter> action)
            where TViewModel : WindowsViewModelBase<TPresenterInput>, TPresenterOutput
            where TPresenter : PresenterBase<TPresenterOutput>, TPresenterInput
            where TPresenterInput : class, IPresenterInputBase
            where TPresenterOutput : class, IPresenterOutputBase
        {
            // Show is async void, so Invoke returns once Show first yields rather than when the
            // use case finishes.
            Application.Current.Dispatcher.Invoke(() => Show<TViewModel, TPresenter, TPresenterInput, TPresenterOutput>(action));
        }

        private async void Show<TViewModel, TPresenter, TPresenterInput, TPresenterOutput>(Action<TViewModel, TPresenter> action)
            where TViewModel : WindowsViewModelBase<TPresenterInput>, TPresenterOutput
            where TPresenter : PresenterBase<TPresenterOutput>, TPresenterInput
            where TPresenterInput : class, IPresenterInputBase
            where TPresenterOutput : class, IPresenterOutputBase
        {
            // View models and presenters are registered as externally owned, so disposing them
            // falls to this class.
            var viewModel = _scope.Resolve<TViewModel>();
            var presenter = _scope.Resolve<TPresenter>();
            viewModel.Presenter = presenter;
            presenter.SetPresenterOutput(viewModel);
            action?.Invoke(viewModel, presenter);

            _mainWindow.SetContent(_mapper.CreateView(viewModel));
            // The new view is set first, so the old page is disposed only after it is off screen.
            // Reassigning afterwards makes each page disposed once.
            _leaveCurrentPage?.Invoke();
            _leaveCurrentPage = () =>
            {
                presenter.Dispose();
                viewModel.OnDispose();
            };

            try
            {
                // Continues on the UI thread. The catch matters because an exception leaving an
                // async void method would be raised on the dispatcher; here it is only logged, and
                // the page stays shown.
                await presenter.BeginUseCase().ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                Log.Error($"BeginUseCase of {typeof(TPresenter).Name} failed: {ex}");
            }
        }
    }
}
