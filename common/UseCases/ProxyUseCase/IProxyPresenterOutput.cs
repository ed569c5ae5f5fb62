using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;

namespace WorkSpacesClient.Common.UseCases.ProxyUseCase
{
    public interface IProxyPresenterOutput : IPresenterOutputBase
    {
        void SetData(ProxySettings proxySettings);

        /// <summary>
        /// The fields in error, by the names "ProxyAddress" and "ProxyPort"; Success (null) clears
        /// them.
        /// </summary>
        void ShowValidationErrors(System.ComponentModel.DataAnnotations.ValidationResult result);

        void CloseWindow();
    }
}
