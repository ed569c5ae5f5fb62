using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Net;
using System.Threading.Tasks;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;
using WorkSpacesClient.Common.UseCases.SettingUseCase;

namespace WorkSpacesClient.Common.UseCases.ProxyUseCase
{
    /// <summary>
    /// The proxy dialog: no proxy, the system's proxy, or a custom proxy given by host and port.
    /// </summary>
    public class ProxyPresenter : PresenterBase<IProxyPresenterOutput>, IProxyPresenterInput
    {
        private readonly ISettingsInteractor _settingsInteractor;

        public ProxyPresenter(ISettingsInteractor settingsInteractor)
        {
            _settingsInteractor = settingsInteractor;
        }

        public override Task BeginUseCase()
        {
            Output.SetData(_settingsInteractor.ProxySettings);
            return Task.CompletedTask;
        }

        public void SetData(ProxySettings proxySettings)
        {
            var settings = new ProxySettings
            {
                ProxyType = proxySettings.ProxyType,
                ProxyAddress = proxySettings.ProxyAddress?.Trim(),
                ProxyPort = proxySettings.ProxyPort?.Trim()
            };

            // Address and port are checked only for a custom proxy; with the other choices they
            // are kept as they are, for the next time a custom proxy is chosen.
            if (settings.ProxyType == ProxyType.CustomProxy)
            {
                var invalidFields = new List<string>();
                if (string.IsNullOrEmpty(settings.ProxyAddress) || Uri.CheckHostName(settings.ProxyAddress) == UriHostNameType.Unknown)
                {
                    invalidFields.Add(nameof(ProxySettings.ProxyAddress));
                }

                if (!int.TryParse(settings.ProxyPort, out var port) || port < 1 || port > IPEndPoint.MaxPort)
                {
                    invalidFields.Add(nameof(ProxySettings.ProxyPort));
                }

                if (invalidFields.Count > 0)
                {
                    Output.ShowValidationErrors(new ValidationResult("The proxy address or port is not valid.", invalidFields));
                    return;
                }
            }

            _settingsInteractor.SaveProxySettings(settings);
            Output.CloseWindow();
        }
    }
}
