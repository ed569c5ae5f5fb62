using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;

namespace WorkSpacesClient.Common.UseCases.ProxyUseCase
{
    public interface IProxyPresenterInput : IPresenterInputBase
    {
        /// <summary>
        /// Saves valid settings and closes the dialog; invalid ones are shown as field errors.
        /// </summary>
        void SetData(ProxySettings proxySettings);
    }
}
