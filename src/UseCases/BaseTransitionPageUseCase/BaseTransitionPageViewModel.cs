/*
 * Base view model for transition pages. It holds a title that presenters push in through SetTitle
 * and that notifies bindings through Set, and it reports a status icon that always spins.
 */
using WorkSpacesClient.Common.UseCases.BaseTransitionPageUseCase;
using WorkSpacesClient.Windows.Infrastructure;

namespace WorkSpacesClient.Windows.UseCases.BaseTransitionPageUseCase
{
  public class BaseTransitionPageViewModel<T> : WindowsViewModelBase<T>, IBaseTransitionPresenterOutput
    where T : class, IBaseTransitionPresenterInput
  {
    private string _title;

    public string Title
    {
      get => _title;
      set => Set(() => Title, ref _title, value);
    }

    /// <summary>
    /// This is a constant, so no change notification is ever needed for it.
    /// </summary>
    public bool IsStatusIconSpinning => true;

    public void SetTitle(string title)
    {
      Title = title;
    }
  }
}
