/*
 * Bindable state for the homerun screen: the config, a status message, the CSB URL and plain
 * connection fields. The presenter pushes data in through SetHomerunConfig and SetStatus. The
 * always-enabled LoadHomerunCommand sends the current config back to the presenter's Connect.
 */
using GalaSoft.MvvmLight;
using System;
using WorkSpacesClient.Common.UseCases.HighlanderHomerunUseCase;
using WorkSpacesClient.Common.UseCases.StartupUseCase;
using WorkSpacesClient.Windows.Infrastructure;
using WorkSpacesClient.Windows.UI;

namespace WorkSpacesClient.Windows.UseCases.HighlanderHomerunUseCase
{
    public class HomerunViewModel : WindowsViewModelBase<IHighlanderHomerunPresenterInput>, IHighlanderHomerunPresenterOutput
    {
        public RelayCommand LoadHomerunCommand { get; }

        /// <summary>
        /// Public backing field; writing it directly skips both the change notification and the
        /// CsbUrl copy done by the dto setter.
        /// </summary>
        public HomerunConfig _dto;

        public HomerunConfig dto
        {
            get => _dto;
            set
            {
                // The value must be non-null, since CsbUrl is read from it right after the
                // notification.
                Set(() => dto, ref _dto, value);
                CsbUrl = _dto.CsbUrl;
            }
        }

        private string _status;

        public string Status
        {
            get => _status;
            set
            {
                Set(() => Status, ref _status, value);
            }
        }

        private string _csbUrl;

        public string CsbUrl
        {
            get => _csbUrl;
            set
            {
                Set(() => CsbUrl, ref _csbUrl, value);
            }
        }

        /// <summary>
        /// These auto-properties raise no change notification, so bound controls are not told when
        /// they are set in code.
        /// </summary>
        public string CsbUsername { get; set; }
        public string CsbPassword { get; set; }
        public string HostIP { get; set; }
        public string Hostname { get; set; }
        public string HostPort { get; set; }
        public string ClientVersion { get; set; }

        public HomerunViewModel()
        {
            // The second argument makes the command permanently executable.
            LoadHomerunCommand = new RelayCommand(ConnectToHomerun, () => true);

        }

        public void SetHomerunConfig(HomerunConfig homerunConfig)
        {
            dto = homerunConfig;
        }

        public void SetStatus(string message)
        {
            Status = message;
        }

        private async void ConnectToHomerun()
        {
            // ConfigureAwait(true) resumes on the captured UI context. Because the method is async
            // void, an exception from Connect is raised on that context rather than returned to
            // the command.
            await Presenter.Connect(dto).ConfigureAwait(true);
        }
    }
}
