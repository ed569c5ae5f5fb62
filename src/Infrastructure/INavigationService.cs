using System;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Windows.Infrastructure;

namespace WorkSpacesClient.Windows.Infrastructure
{
    /// <summary>
    /// Each NavigateTo pairs a view model and a presenter that implement each other's input and
    /// output types.
    /// </summary>
    public interface INavigationService
    {
        /// <summary>
        /// Navigate to and show a ViewModel with no configuration
        /// </summary>
        /// <typeparam name="TViewModel">Type of ViewModel</typeparam>
        /// <typeparam name="TPresenter">Type of the Presenter to be used to navigate to the UseCase</typeparam>
        /// <typeparam name="TPresenterInput">Input type of the Presenter.</typeparam>
        /// <typeparam name="TPresenterOutput">Output type of the Presenter.</typeparam>
        void NavigateTo<TViewModel, TPresenter, TPresenterInput, TPresenterOutput>(
            )
            where TViewModel : WindowsViewModelBase<TPresenterInput>, TPresenterOutput
            where TPresenter : PresenterBase<TPresenterOutput>, TPresenterInput
            where TPresenterInput : class, IPresenterInputBase
            where TPresenterOutput : class, IPresenterOutputBase;
        
        /// <summary>
        /// Navigate to and show a ViewModel with configurable commands on the ViewModel and the Presenter after navigating to the ViewModel
        /// </summary>
        /// <typeparam name="TViewModel">Type of ViewModel</typeparam>
        /// <typeparam name="TPresenter">Type of the Presenter to be used to navigate to the UseCase</typeparam>
        /// <typeparam name="TPresenterInput">Input type of the Presenter.</typeparam>
        /// <typeparam name="TPresenterOutput">Output type of the Presenter.</typeparam>
        void NavigateTo<TViewModel, TPresenter, TPresenterInput, TPresenterOutput>(
            Action<TViewModel, TPresenter> action)
            where TViewModel : WindowsViewModelBase<TPresenterInput>, TPresenterOutput
            where TPresenter : PresenterBase<TPresenterOutput>, TPresenterInput
            where TPresenterInput : class, IPresenterInputBase
            where TPresenterOutput : class, IPresenterOutputBase;
    }
}
