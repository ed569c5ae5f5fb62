using System.Linq;
using System.Threading.Tasks;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase
{
    /// <summary>
    /// Offers the next size of one drive and asks the broker for it. Sizes grow in steps: the
    /// root drive first, up to its largest step, then the user drive; when both are at their
    /// largest step nothing is offered.
    /// </summary>
    public class IncreaseVolumeSizePresenter : SelfServicePresenterBase<IIncreaseVolumeSizePresenterOutput>, IIncreaseVolumeSizePresenterInput
    {
        public enum DriveToIncrease
        {
            C,
            D
        }

        private static readonly int[] RootVolumeStepsGib = { 80, 175 };
        private static readonly int[] UserVolumeStepsGib = { 10, 50, 100, 250, 500, 1000, 2000 };

        private readonly IIncreaseVolumeSizeRouter _router;
        private DriveToIncrease _drive;
        private int _oldSizeGib;
        private int? _newSizeGib;

        public IncreaseVolumeSizePresenter(SelfServiceInteractor interactor, IIncreaseVolumeSizeRouter router) : base(interactor)
        {
            _router = router;
        }

        public override async Task BeginUseCase()
        {
            var workspace = await DescribeWorkspaceAsync();
            if (workspace == null)
            {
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
            if (await PerformAsync(request))
            {
                // The dialog closes first: a page opened from it would be owned by it, and close with it.
                Output.CloseDialog();
                _router.ShowConfirmationPage(_drive, _oldSizeGib.ToString(), _newSizeGib.ToString());
            }
        }

        private static int? NextStep(int[] steps, int currentSizeGib)
        {
            return steps.Where(s => s > currentSizeGib).Cast<int?>().FirstOrDefault();
        }
    }
}
