/*
 * The base status-page view plus SetData, which hands over the session-ended page's contents.
 */
using WorkSpacesClient.Common.UseCases.BaseWorkspaceStatusUseCase;

namespace WorkSpacesClient.Common.UseCases.SessionEndedUseCase
{
    public interface ISessionEndedPresenterOutput : IBaseWorkspaceStatusPresenterOutput
    {
        void SetData(SessionEndedDto dto);
    }
}
