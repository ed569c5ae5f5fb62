using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;

namespace WorkSpacesClient.Common.UseCases.HighlanderHomerunUseCase
{
    public interface IHighlanderHomerunRouter
    {
        void NavigateToRegisterUseCase();

        void NavigateToHighlanderStreamingUseCase(PreparedHighlanderResource highlanderResourceResource);

        /// <summary>
        /// Starts a WSP session on the host the form names.
        /// </summary>
        void NavigateToHighlanderStreaming(HighlanderResourceSummary highlanderResourceSummary);

        void NavigateToErrorUseCase(ErrorContextDto context);
    }
}
