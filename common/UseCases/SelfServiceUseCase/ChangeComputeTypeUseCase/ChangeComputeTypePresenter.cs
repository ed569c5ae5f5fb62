/*
 * Fills the compute-type dialog from the desktop's description and sends the chosen type to the
 * broker. BeginUseCase must run first: it stores the current type that ChangeComputeType compares
 * against, and it closes the dialog, if still open, when no description could be read.
 */
using System.Threading.Tasks;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.ChangeComputeTypeUseCase
{
    /// <summary>
    /// Offers the compute types with the desktop's current one preselected, and sends the chosen
    /// one to the broker.
    /// </summary>
    public class ChangeComputeTypePresenter : SelfServicePresenterBase<IChangeComputeTypePresenterOutput>, IChangeComputeTypePresenterInput
    {
        private string _currentComputeType;

        public ChangeComputeTypePresenter(SelfServiceInteractor interactor) : base(interactor)
        {
        }

        public override async Task BeginUseCase()
        {
            var workspace = await DescribeWorkspaceAsync();
            if (workspace == null)
            {
                if (!IsDisposed)
                {
                    Output.CloseDialog();
                }

                return;
            }

            _currentComputeType = workspace.ComputeType;
            // FullNames builds a new list on each call, so the insert below leaves the
            // ComputeTypes table unchanged.
            var offered = ComputeTypes.FullNames;
            if (!offered.Contains(_currentComputeType))
            {
                // A type no longer offered is still listed, so that the current one shows.
                offered.Insert(0, _currentComputeType);
            }

            // A type missing from the table has no short name, so its full name is passed as the
            // current one.
            Output.SetComputeTypeList(offered, GetShortComputeType(_currentComputeType));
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

            // On failure the base class has already shown the error, and the dialog stays open.
            if (await PerformAsync(new ResourceActionRequest { Action = ResourceAction.ModifyComputeType, ComputeType = computeType }))
            {
                Output.CloseDialog();
            }
        }
    }
}
