/*
 * Binds the authenticator presenter's interfaces to the shared transition page view model and adds
 * no members. It shows only the presenter-set title and a spinning icon.
 */
using WorkSpacesClient.Common.UseCases.BaseTransitionPageUseCase;
using WorkSpacesClient.Common.UseCases.BeginAuthenticatorUseCase;
using WorkSpacesClient.Windows.UseCases.BaseTransitionPageUseCase;

namespace WorkSpacesClient.Windows.UseCases.BeginAuthenticatorUseCase
{
  public class BeginAuthenticatorViewModel : BaseTransitionPageViewModel<IBeginAuthenticatorPresenterInput>, IBeginAuthenticatorPresenterOutput
  {
  }
}
