/*
 * Backs the proxy settings dialog. SetData loads saved settings into an editable State and keeps a
 * separate snapshot. IsChanged compares the two field by field and is re-raised whenever a bound
 * property changes. Save turns the three flags back into a proxy type and hands the settings to
 * the presenter. Validation results from the presenter are shown through IDataErrorInfo by
 * re-raising the address and port properties.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.ProxyUseCase;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;
using WorkSpacesClient.Windows.Infrastructure.Dialog;
using WorkSpacesClient.Windows.UI;

namespace WorkSpacesClient.Windows.UseCases.ProxyUseCase
{
	public class ProxyViewModel : DialogViewModelBase<IProxyPresenterInput>, IProxyPresenterOutput, IDataErrorInfo
	{
        /// <summary>
        /// Holds the live values that the bound properties below read and write.
        /// </summary>
        private readonly State _state = new State();
        /// <summary>
        /// Snapshot taken in SetData. Until it is set, IsChanged is true, because Equals returns
        /// false for null.
        /// </summary>
        private State _initialState;
        /// <summary>
        /// ValidationResult.Success is null in DataAnnotations, so the dialog starts with no
        /// errors.
        /// </summary>
        private ValidationResult _validationResult = ValidationResult.Success;

        public RelayCommand CancelCommand { get; }
        public RelayCommand SaveCommand { get; }

        public ProxyViewModel()
        {
            CancelCommand = new RelayCommand(CloseWindow);
            SaveCommand = new RelayCommand(Save);
        }

        public bool IsProxyDisabled
        {
            get => _state.isProxyDisabled;
            set
            {
                // Each setter also raises IsChanged so anything bound to it re-reads the
                // comparison.
                Set(() => IsProxyDisabled, ref _state.isProxyDisabled, value);
                RaisePropertyChanged(() => IsChanged);
            }
        }
        public bool IsSystemProxyEnabled
        {
            get => _state.isSystemProxyEnabled;
            set
            {
                Set(() => IsSystemProxyEnabled, ref _state.isSystemProxyEnabled, value);
                RaisePropertyChanged(() => IsChanged);
            }
        }
        public bool IsCustomProxyEnabled
        {
            get => _state.isCustomProxyEnabled;
            set
            {
                Set(() => IsCustomProxyEnabled, ref _state.isCustomProxyEnabled, value);
                RaisePropertyChanged(() => IsChanged);
            }
        }
        public string ProxyAddress
        {
            get => _state.proxyAddress;
            set
            {
                Set(() => ProxyAddress, ref _state.proxyAddress, value);
                RaisePropertyChanged(() => IsChanged);
            }
        }
        public string ProxyPort
        {
            get => _state.proxyPort;
            set
            {
                Set(() => ProxyPort, ref _state.proxyPort, value);
                RaisePropertyChanged(() => IsChanged);
            }
        }
        /// <summary>
        /// Example: settings load as System, so this is false. Choosing Custom makes it true, and
        /// choosing System again makes it false, because the states match once more.
        /// </summary>
        public bool IsChanged => !_state.Equals(_initialState);

        /// <summary>
        /// Exactly one flag ends up set: Disabled and System each get their own flag, and every
        /// other proxy type maps to custom.
        /// </summary>
        public void SetData(ProxySettings proxySettings)
        {
            bool _isProxyDisabled = false;
            bool _isSystemProxyEnabled = false;
            bool _isCustomProxyEnabled = false;

            if (proxySettings.ProxyType == ProxyType.Disabled)
            {
                _isProxyDisabled = true;
            }
            else if (proxySettings.ProxyType == ProxyType.System)
            {
                _isSystemProxyEnabled = true;
            }
            else
            {
                _isCustomProxyEnabled = true;
            }

            // Built before the setters run, so the IsChanged each setter raises compares against
            // the new snapshot and ends false.
            _initialState = new State
            {
                isProxyDisabled = _isProxyDisabled,
                isSystemProxyEnabled = _isSystemProxyEnabled,
                isCustomProxyEnabled = _isCustomProxyEnabled,
                proxyAddress = proxySettings.ProxyAddress,
                proxyPort = proxySettings.ProxyPort
            };

            IsProxyDisabled = _isProxyDisabled;
            IsSystemProxyEnabled = _isSystemProxyEnabled;
            IsCustomProxyEnabled = _isCustomProxyEnabled;
            ProxyAddress = proxySettings.ProxyAddress;
            ProxyPort = proxySettings.ProxyPort;
        }

        public void CloseWindow()
        {
            CloseDialog();
        }

        public void Save()
        {
            // Address and port are sent whatever proxy type is chosen.
            ProxySettings returnedProxySettings = new ProxySettings
            {
                ProxyAddress = ProxyAddress,
                ProxyPort = ProxyPort
            };

            // Disabled takes precedence over custom. System is the fallback when neither is set,
            // including when all three flags are false.
            if (IsProxyDisabled)
            {
                returnedProxySettings.ProxyType = ProxyType.Disabled;
            }
            else if (IsCustomProxyEnabled)
            {
                returnedProxySettings.ProxyType = ProxyType.Custom;
            }
            else
            {
                returnedProxySettings.ProxyType = ProxyType.System;
            }

            // Hands the settings to the presenter; this method does not close the dialog.
            Presenter.SetData(returnedProxySettings);
        }

        /// <summary>
        /// Raising the two properties again makes WPF query the indexer again and show or clear
        /// their errors.
        /// </summary>
        public void ShowValidationErrors(ValidationResult result)
        {
            _validationResult = result;
            RaisePropertyChanged(() => ProxyAddress);
            RaisePropertyChanged(() => ProxyPort);
        }

        public override string DialogTitle => LocalizedStrings.PROXY_DIALOG_TITLE;

        public string this[string columnName]
        {
            get
            {
                // Success is null, so this check also keeps MemberNames from being read on a null
                // result.
                if (_validationResult == ValidationResult.Success) return string.Empty;
                // Any non-empty string marks the property invalid; the message text itself is
                // fixed.
                if (_validationResult.MemberNames.Contains(columnName)) return "Error";
                return string.Empty;
            }
        }

        /// <summary>
        /// No object-level error is reported; errors are only given per property.
        /// </summary>
        public string Error => string.Empty;

        /// <summary>
        /// Plain field holder with value equality, so the live values can be compared with the
        /// snapshot.
        /// </summary>
        class State
        {
            public bool isProxyDisabled;
            public bool isSystemProxyEnabled;
            public bool isCustomProxyEnabled;
            public string proxyAddress;
            public string proxyPort;
            /// <summary>
            /// Returns false for null or any object that is not a State; the strings are compared
            /// by value with ==.
            /// </summary>
            public override bool Equals(object obj)
            {
                var item = obj as State;

                if (item == null)
                {
                    return false;
                }

                return this.isProxyDisabled == item.isProxyDisabled &&
                        this.isSystemProxyEnabled == item.isSystemProxyEnabled &&
                        this.isCustomProxyEnabled == item.isCustomProxyEnabled &&
                        this.proxyAddress == item.proxyAddress &&
                        this.proxyPort == item.proxyPort;
            }
        }

    }
}
