/*
 * Binds the pre-session presenter's interfaces to the shared transition page view model. It adds
 * nothing of its own.
 */
using WorkSpacesClient.Common.UseCases.BeginPreSessionUseCase;
using WorkSpacesClient.Windows.UseCases.BaseTransitionPageUseCase;

namespace WorkSpacesClient.Windows.UseCases.BeginPreSessionUseCase
{
  public class BeginPreSessionViewModel : BaseTransitionPageViewModel<IBeginPreSessionPresenterInput>, IBeginPreSessionPresenterOutput
  {
  }
}
