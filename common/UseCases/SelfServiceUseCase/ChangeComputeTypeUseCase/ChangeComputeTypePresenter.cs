using System.Threading.Tasks;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.ChangeComputeTypeUseCase
{
    /// <summary>
    /// Offers the compute types with the desktop's current one preselected, and sends the chosen
    /// one to the broker.
    /// </summary>
    public class ChangeComputeTypePresenter : PresenterBase<IChangeComputeTypePresenterOutput>, IChangeComputeTypePresenterInput
    {
        private readonly SelfServiceInteractor _interactor;
        private string _currentComputeType;

        public ChangeComputeTypePresenter(SelfServiceInteractor interactor)
        {
            _interactor = interactor;
        }

        public override async Task BeginUseCase()
        {
            string currentComputeType = null;
            var error = await SelfServiceInteractor.RunAsync(async () => currentComputeType = (await _interactor.DescribeWorkspaceAsync()).ComputeType);
            if (IsDisposed)
            {
                return;
            }

            if (error != null)
            {
                Output.ShowErrorWithoutRetry(error);
                Output.CloseDialog();
                return;
            }

            _currentComputeType = currentComputeType;
            var offered = ComputeTypes.FullNames;
            if (!offered.Contains(currentComputeType))
            {
                // A type no longer offered is still listed, so that the current one shows.
                offered.Insert(0, currentComputeType);
            }

            Output.SetComputeTypeList(offered, GetShortComputeType(currentComputeType));
        }

        public string GetShortComputeType(string computeType)
        {
            return ComputeTypes.ShortName(computeType);
        }

        public string GetComputeTypeDescription(string computeType)
        {
            return ComputeTypes.Description(computeType);
        }

        public async void ChangeComputeType(string computeType)
        {
            if (computeType == _currentComputeType)
            {
                return;
            }

            var error = await SelfServiceInteractor.RunAsync(() => _interactor.PerformAsync(
                new ResourceActionRequest { Action = ResourceAction.ModifyComputeType, ComputeType = computeType }));
            if (IsDisposed)
            {
                return;
            }

            if (error == null)
            {
                Output.CloseDialog();
            }
            else
            {
                Output.ShowErrorWithoutRetry(error);
            }
        }
    }
}
