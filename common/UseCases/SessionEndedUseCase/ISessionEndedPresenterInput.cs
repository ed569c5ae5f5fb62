/*
 * Adds nothing to the base status-page input for the session-ended page.
 */
using WorkSpacesClient.Common.UseCases.BaseWorkspaceStatusUseCase;

namespace WorkSpacesClient.Common.UseCases.SessionEndedUseCase
{
    public interface ISessionEndedPresenterInput : IBaseWorkspaceStatusPresenterInput
    {
    }
}
