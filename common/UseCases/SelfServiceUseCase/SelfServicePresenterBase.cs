using System;
using System.Threading.Tasks;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase
{
    /// <summary>
    /// Base of the self-service dialogs: sends their broker requests and shows a failed one,
    /// unless the dialog has closed meanwhile.
    /// </summary>
    public abstract class SelfServicePresenterBase<TOutput> : PresenterBase<TOutput> where TOutput : class, ISelfServicePresenterOutput
    {
        private readonly SelfServiceInteractor _interactor;

        protected SelfServicePresenterBase(SelfServiceInteractor interactor)
        {
            _interactor = interactor;
        }

        /// <summary>
        /// The desktop; null when it could not be read or the dialog has closed.
        /// </summary>
        protected async Task<WorkspaceDescription> DescribeWorkspaceAsync()
        {
            WorkspaceDescription workspace = null;
            return await RunAsync(async () => workspace = await _interactor.DescribeWorkspaceAsync()) ? workspace : null;
        }

        /// <summary>
        /// True when the broker carried out the action and the dialog is still open.
        /// </summary>
        protected Task<bool> PerformAsync(ResourceActionRequest request) => RunAsync(() => _interactor.PerformAsync(request));

        private async Task<bool> RunAsync(Func<Task> request)
        {
            try
            {
                await request();
                return !IsDisposed;
            }
            catch (Exception ex)
            {
                Log.Warning($"Self-service request failed: {ex.Message}");
                if (!IsDisposed)
                {
                    Output.ShowErrorWithoutRetry(ErrorMessageFor(ex));
                }

                return false;
            }
        }

        private static string ErrorMessageFor(Exception exception)
        {
            switch ((exception as WsBrokerException)?.ErrorCode)
            {
                case BrokerErrorCode.Unauthorized:
                    return LocalizedStrings.SELF_SERVICE_ERROR_SIGN_IN;
                case BrokerErrorCode.WorkspaceBusy:
                    return LocalizedStrings.SELF_SERVICE_ERROR_BUSY;
                default:
                    return LocalizedStrings.SELF_SERVICE_ERROR_FAILED;
            }
        }
    }
}
