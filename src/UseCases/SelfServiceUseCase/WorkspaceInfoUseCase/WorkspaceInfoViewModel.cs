/*
 * Displays read-only details of a workspace. The presenter hands a WorkspaceInfoDto to
 * SetWorkspaceInfo, which copies its fields into bindable properties, maps the status color to a
 * hex color string and decides whether protocol-specific items are shown. The view's link command
 * opens a URL through the Windows device helper, and the close command or an acknowledged error
 * closes the dialog.
 */
using WorkSpacesClient.Common.Services.Localization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.WorkspaceInfoUseCase;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Extensions;
using WorkSpacesClient.Windows.Infrastructure.Dialog;
using WorkSpacesClient.Windows.UI;

namespace WorkSpacesClient.Windows.UseCases.SelfServiceUseCase.WorkspaceInfoUseCase
{
    internal class WorkspaceInfoViewModel : DialogViewModelBase<IWorkspaceInfoPresenterInput>, IWorkspaceInfoPresenterOutput
    {
        public override string DialogTitle => LocalizedStrings.WORKSPACE_INFO;

        public RelayCommand CloseClickCommand => new RelayCommand(Close);

        private string _username;
        public string Username { get => _username;
            set => Set(() => Username, ref _username, value); }

        private string _regCode;
        public string RegCode
        {
            get => _regCode;
            set => Set(() => RegCode, ref _regCode, value);
        }

        private string _region;
        public string Region
        {
            get => _region;
            set => Set(() => Region, ref _region, value);
        }

        private string _workspaceName;
        public string WorkspaceName
        {
            get => _workspaceName;
            set => Set(() => WorkspaceName, ref _workspaceName, value); 
        }
        private string _id;
        public string Id
        {
            get => _id;
            set => Set(() => Id, ref _id, value);
        }

        private string _computeType;
        public string ComputeType
        {
            get => _computeType;
            set => Set(() => ComputeType, ref _computeType, value);
        }

        private string _status;
        public string Status
        {
            get => _status;
            set => Set(() => Status, ref _status, value);
        }

        /// <summary>
        /// Holds an ARGB hex string such as "#FF1E8900" rather than a brush, chosen in
        /// SetWorkspaceInfo from the DTO's status color.
        /// </summary>
        private string _statusTextColor;
        public string StatusTextColor
        {
            get => _statusTextColor;
            set => Set(() => StatusTextColor, ref _statusTextColor, value);
        }

        private string _ip;
        public string Ip
        {
            get => _ip;
            set => Set(() => Ip, ref _ip, value);
        }

        /// <summary>
        /// True only when the DTO's protocol is WSP; it also selects the Protocol label.
        /// </summary>
        private bool _showWSPItems;
        public bool ShowWSPItems
        {
            get => _showWSPItems;
            set => Set(() => ShowWSPItems, ref _showWSPItems, value);
        }

        /// <summary>
        /// Holds the session ids joined into one newline-separated string, one id per line.
        /// </summary>
        private string _sessionIds;
        public string SessionIds
        {
            get => _sessionIds;
            set => Set(() => SessionIds, ref _sessionIds, value);
        }

        private string _protocol;
        public string Protocol
        {
            get => _protocol;
            set => Set(() => Protocol, ref _protocol, value);
        }

        private string _bellatiaTermUrl;
        public string BellatiaTermUrl
        {
            get => _bellatiaTermUrl;
            set => Set(() => BellatiaTermUrl, ref _bellatiaTermUrl, value);
        }

        /// <summary>
        /// The command parameter is the URL string, which is passed unchanged to OnLinkClicked.
        /// </summary>
        public ICommand LinkClickedCommand => new RelayCommand<string>(OnLinkClicked);

        /// <summary>
        /// Closes the dialog after the user dismisses the error box with OK.
        /// </summary>
        public void ShowErrorWithoutRetry(string localizedMessage)
        {
            if (MessageBox.Show(localizedMessage, null, MessageBoxButton.OK, MessageBoxImage.Error) == MessageBoxResult.OK)
            {
                Close();
            }
        }

        public void ShowErrorWithRetry(string localizedMessage)
        {
        }

        public void Close()
        {
            CloseDialog();
        }

        public void OnLinkClicked(string url)
        {
            Infrastructure.WindowsDevice.ExecuteUrl(url);
        }

        /// <summary>
        /// Replaces every displayed value at once; calling it again overwrites all properties with
        /// the new DTO's values.
        /// </summary>
        public void SetWorkspaceInfo(WorkspaceInfoDto wsInfoDto)
        {
            Username = wsInfoDto.Username;
            RegCode = wsInfoDto.RegCode;
            Region = wsInfoDto.Region;
            WorkspaceName = wsInfoDto.WorkspaceName;
            Id = wsInfoDto.WorkspaceId;
            ComputeType = wsInfoDto.ComputeType;
            Status = wsInfoDto.Status;
            Ip = wsInfoDto.Ip;
            // RED and GREEN get their own colors, and any other StatusColor value falls back to
            // the third color string. The leading FF in each string is the fully opaque alpha
            // channel.
            switch (wsInfoDto.StatusColor)
            {
                case StatusColor.RED:
                    StatusTextColor = "#FFD13212";
                    break;
                case StatusColor.GREEN:
                    StatusTextColor = "#FF1E8900";
                    break;
                default:
                    StatusTextColor = "#FF16191F";
                    break;
            }
            // Every protocol value other than WSP is labelled PCoIP.
            ShowWSPItems = (wsInfoDto.protocol == Protocols.WSP);
            Protocol = ShowWSPItems ? "WSP" : "PCoIP";
            BellatiaTermUrl = wsInfoDto.BellatiaTermsUrl;
            // string.Join throws ArgumentNullException when SessionIds is null, and an empty list
            // yields an empty string. For ids a and b, the result is a, then a newline, then b.
            SessionIds = string.Join("\n", wsInfoDto.SessionIds);
        }
    }
}
