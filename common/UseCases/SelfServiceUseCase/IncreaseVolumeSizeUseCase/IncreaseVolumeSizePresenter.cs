using System.Linq;
using System.Threading.Tasks;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase
{
    /// <summary>
    /// Offers the next size of one drive and asks the broker for it. Sizes grow in steps: the
    /// root drive first, up to its largest step, then the user drive; when both are at their
    /// largest step nothing is offered.
    /// </summary>
    public class IncreaseVolumeSizePresenter : PresenterBase<IIncreaseVolumeSizePresenterOutput>, IIncreaseVolumeSizePresenterInput
    {
        public enum DriveToIncrease
        {
            C,
            D
        }

        private static readonly int[] RootVolumeStepsGib = { 80, 175 };
        private static readonly int[] UserVolumeStepsGib = { 10, 50, 100, 250, 500, 1000, 2000 };

        private readonly SelfServiceInteractor _interactor;
        private readonly IIncreaseVolumeSizeRouter _router;
        private DriveToIncrease _drive;
        private int _oldSizeGib;
        private int? _newSizeGib;

        public IncreaseVolumeSizePresenter(SelfServiceInteractor interactor, IIncreaseVolumeSizeRouter router)
        {
            _interactor = interactor;
            _router = router;
        }

        public override async Task BeginUseCase()
        {
            WorkspaceDescription workspace = null;
            var error = await SelfServiceInteractor.RunAsync(async () => workspace = await _interactor.DescribeWorkspaceAsync());
            if (IsDisposed)
            {
                return;
            }

            if (error != null)
            {
                Output.ShowErrorWithoutRetry(error);
                return;
            }

            Output.SetCurrentVolumeSizes(workspace.RootVolumeSizeGib.ToString(), workspace.UserVolumeSizeGib.ToString());
            var nextRoot = NextStep(RootVolumeStepsGib, workspace.RootVolumeSizeGib);
            _drive = nextRoot.HasValue ? DriveToIncrease.C : DriveToIncrease.D;
            _oldSizeGib = nextRoot.HasValue ? workspace.RootVolumeSizeGib : workspace.UserVolumeSizeGib;
            _newSizeGib = nextRoot ?? NextStep(UserVolumeStepsGib, workspace.UserVolumeSizeGib);
            if (_newSizeGib.HasValue)
            {
                Output.SetNewVolumeSize(_drive.ToString(), _oldSizeGib.ToString(), _newSizeGib.ToString());
            }
            else
            {
                Output.SetMaximumUserVolumeSizeUi();
            }
        }

        public async void IncreaseVolumeSize()
        {
            if (!_newSizeGib.HasValue)
            {
                return;
            }

            var request = new ResourceActionRequest
            {
                Action = _drive == DriveToIncrease.C ? ResourceAction.IncreaseRootVolume : ResourceAction.IncreaseUserVolume,
                VolumeSizeGib = _newSizeGib.Value
            };
            var error = await SelfServiceInteractor.RunAsync(() => _interactor.PerformAsync(request));
            if (IsDisposed)
            {
                return;
            }

            if (error == null)
            {
                _router.ShowConfirmationPage(_drive, _oldSizeGib.ToString(), _newSizeGib.ToString());
                Output.CloseDialog();
            }
            else
            {
                Output.ShowErrorWithoutRetry(error);
            }
        }

        private static int? NextStep(int[] steps, int currentSizeGib)
        {
            return steps.Where(s => s > currentSizeGib).Cast<int?>().FirstOrDefault();
        }
    }
}
