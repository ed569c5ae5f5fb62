using System.Collections.Generic;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.HealthCheckUseCase;
using WorkSpacesClient.Windows.Infrastructure.Dialog;

namespace WorkSpacesClient.Windows.UseCases.HealthCheckUseCase
{
    /// <summary>
    /// ViewModel for the HealthCheck dialog <see cref="HealthCheckDialog"/>
    /// </summary>
    internal class HealthCheckViewModel : DialogViewModelBase<IHealthCheckPresenterInput>, IHealthCheckPresenterOutput
    {
        /// <summary>
        /// Icon paths are relative to the application base directory; the status icons are resolved
        /// through the GetPathTo* helpers, while the initial spinner is loaded from the relative
        /// path as it stands.
        /// </summary>
        private const string PathToSuccessIcon = "Assets/icon/Success.png";
        private const string PathToConnectingIcon = "Assets/icon/ias-spinner.gif";
        private const string PathToErrorIcon = "Assets/icon/Error.png";
        private const string PathToEmptyIcon = "Assets/icon/Empty.png";
        private const string PathToWarningIcon = "Assets/icon/Warning.png";

        /// <summary>
        /// TCP and UDP share the same port number, so both message formats receive the same value
        /// in their first placeholder.
        /// </summary>
        private const string PORT_TCP = "4172";
        private const string PORT_UDP = "4172";
        /// <summary>
        /// Used only by the firewall-blocked branches, where it swaps places with PORT_TCP in the
        /// warning format arguments.
        /// </summary>
        private const string WSP_PORT = "4195";


        // Constants for width and height of health check dialog
        private const int DEFAULT_GRID_WIDTH = 400;
        /// <summary>
        /// Full height is used when the customizable messaging view is shown; REDUCED_GRID_HEIGHT
        /// replaces it when that view is hidden.
        /// </summary>
        private const int DEFAULT_GRID_HEIGHT = 650;
        private const int REDUCED_GRID_HEIGHT = 512;
        private const int DEFAULT_BORDER_HEIGHT = 1;
        /// <summary>
        /// Compact height used during streaming when messaging is shown; the hidden-messaging
        /// streaming height is a literal in LoadStatuses.
        /// </summary>
        private const int INSTREAMING_GRID_HEIGHT = 199;

        // Universal colors used by application
        private readonly Brush TextColorKnown = (Brush) new BrushConverter().ConvertFromString("#16191F");
        private readonly Brush TextColorUnknown = (Brush)new BrushConverter().ConvertFromString("#879596");


        /// <summary>
        /// Optional view; LoadStatuses calls it through a null-conditional, so statuses can be
        /// loaded before SetView is called.
        /// </summary>
        private IHealthCheckPopUpItem _view;

        /// <summary>
        /// Each list is indexed by the integer value of HealthCheckName, so the element order in
        /// every *StringsData array must match that enum.
        /// </summary>
        private List<string> _inProgressStrings;
        private List<string> _successStrings;
        private List<string> _failureStrings;
        private List<string> _warningStrings;
        private List<string> _unavailableStrings;
        private List<HealthCheckResultType> _statuses;

        private int _healthCheckWidth;
        private int _healthCheckHeight;
        private int _healthCheckBorderHeight;

        /// <summary>
        /// Holds resource identifier of the region where the user is connected to.
        /// This is used to display localized health check string to user.
        /// </summary>
        public static string Region { get; private set; }

        /// <summary>
        /// Holds absolute path to Telemetry CSS endpoint
        /// This is used to set Telemetry CSS endpoint in WebView
        /// </summary>
        public string TextViewerEndpoint { get; private set; }

        /// <summary>
        /// Holds value for (min_rtt + max_rtt)/ 2 used to compute network status
        /// </summary>
        public string RoundTripTime { get; set; }

        /// <summary>
        /// Entries 0..5 follow HealthCheckName Network..RoundTripTime; there is no entry for
        /// General, which LoadStatuses skips.
        /// </summary>
        private readonly string[] _inProgressStringsData =
        {
            LocalizedStrings.CONNECTION_IN_PROGRESS_NETWORK,
            LocalizedStrings.CONNECTION_IN_PROGRESS_INTERNET,
            LocalizedStrings.CONNECTION_IN_PROGRESS_WORKSPACES,
            string.Format(LocalizedStrings.CONNECTION_IN_PROGRESS_TCP, PORT_TCP),
            string.Format(LocalizedStrings.CONNECTION_IN_PROGRESS_UDP, PORT_UDP),
            LocalizedStrings.CONNECTION_IN_PROGRESS_ROUND_TRIP_TIME,
        };

        private readonly string[] _successStringsData =
        {
            LocalizedStrings.CONNECTION_SUCCESS_NETWORK,
            LocalizedStrings.CONNECTION_SUCCESS_INTERNET,
            LocalizedStrings.CONNECTION_SUCCESS_WORKSPACES,
            string.Format(LocalizedStrings.CONNECTION_SUCCESS_TCP, PORT_TCP),
            string.Format(LocalizedStrings.CONNECTION_SUCCESS_UDP, PORT_UDP),
            LocalizedStrings.CONNECTION_SUCCESS_ROUND_TRIP_TIME,
        };

        private readonly string[] _failureStringsData =
        {
            LocalizedStrings.NO_CONNECTION_NETWORK,
            LocalizedStrings.NO_CONNECTION_INTERNET,
            LocalizedStrings.NO_CONNECTION_WORKSPACES,
            string.Format(LocalizedStrings.NO_CONNECTION_TCP, PORT_TCP),
            string.Format(LocalizedStrings.NO_CONNECTION_UDP, PORT_UDP),
            LocalizedStrings.NO_CONNECTION_ROUND_TRIP_TIME,
        };

        private readonly string[] _unavailableStringsData =
        {
            LocalizedStrings.CONNECTION_UNAVAILABLE_NETWORK,
            LocalizedStrings.CONNECTION_UNAVAILABLE_INTERNET,
            LocalizedStrings.CONNECTION_UNAVAILABLE_WORKSPACES,
            string.Format(LocalizedStrings.CONNECTION_UNAVAILABLE_TCP, PORT_TCP),
            string.Format(LocalizedStrings.CONNECTION_UNAVAILABLE_UDP, PORT_UDP),
            LocalizedStrings.CONNECTION_UNAVAILABLE_ROUND_TRIP_TIME,
        };

        /// <summary>
        /// Null entries mean a partial-success or firewall status for Network, Internet or
        /// WorkSpaces would hand a null format to string.Format, which throws.
        /// </summary>
        private readonly string[] _warningStringsData =
        {
            null, // no warning message for this check
            null, // no warning message for this check
            null, // no warning message for this check
            LocalizedStrings.NO_CONNECTION_ONE_PROTOCOL_TCP,
            LocalizedStrings.NO_CONNECTION_ONE_PROTOCOL_UDP,
            LocalizedStrings.NO_CONNECTION_WARNING_ROUND_TRIP_TIME
        };
        
        private string _networkCheckString;
        private string _internetCheckString;
        private string _workSpacesCheckString;
        private string _tcpCheckString;
        private string _udpCheckString;
        private string _roundTripTimeCheckString;

        private BitmapImage _networkCheckIcon;
        private BitmapImage _internetCheckIcon;
        private BitmapImage _workSpacesCheckIcon;
        private BitmapImage _tcpCheckIcon;
        private BitmapImage _udpCheckIcon;
        private BitmapImage _roundTripTimeCheckIcon;

        private Brush _networkCheckTextColor;
        private Brush _internetCheckTextColor;
        private Brush _workSpacesCheckTextColor;
        private Brush _tcpCheckTextColor;
        private Brush _udpCheckTextColor;
        private Brush _roundTripTimeCheckTextColor;

        /// <summary>
        /// Holds value for whether session is a streaming session or not
        /// </summary>
        public static bool IsStreaming { get; private set; }

        /// <summary>
        /// Holds value for whether user is authenticated or not
        /// </summary>
        public bool IsAuthenticated { get; private set; }

        /// <summary>
        /// Holds description for customizable messaging displayed to user
        /// Used to determine if view should be displayed or hidden
        /// </summary>
        public string MessagingDescription { get; private set; }

        /// <summary>
        /// Every row starts in the in-progress state with the spinner icon, unknown text colour and
        /// full dialog size until SetStatuses is called.
        /// </summary>
        public HealthCheckViewModel()
        {
            _statuses = new List<HealthCheckResultType>();

            _inProgressStrings = new List<string>(_inProgressStringsData);
            _successStrings = new List<string>(_successStringsData);
            _failureStrings = new List<string>(_failureStringsData);
            _warningStrings = new List<string>(_warningStringsData);
            _unavailableStrings = new List<string>(_unavailableStringsData);

            NetworkCheckIcon = new BitmapImage(new Uri(PathToConnectingIcon, UriKind.Relative));
            InternetCheckIcon = new BitmapImage(new Uri(PathToConnectingIcon, UriKind.RelativeOrAbsolute));
            WorkSpacesCheckIcon = new BitmapImage(new Uri(PathToConnectingIcon, UriKind.RelativeOrAbsolute));
            TcpCheckIcon = new BitmapImage(new Uri(PathToConnectingIcon, UriKind.RelativeOrAbsolute));
            UdpCheckIcon = new BitmapImage(new Uri(PathToConnectingIcon, UriKind.RelativeOrAbsolute));
            RoundTripTimeCheckIcon = new BitmapImage(new Uri(PathToConnectingIcon, UriKind.RelativeOrAbsolute));


            NetworkCheckString = LocalizedStrings.CONNECTION_IN_PROGRESS_NETWORK;
            InternetCheckString = LocalizedStrings.CONNECTION_IN_PROGRESS_INTERNET;
            WorkSpacesCheckString = LocalizedStrings.CONNECTION_IN_PROGRESS_WORKSPACES;
            TcpCheckString = string.Format(LocalizedStrings.CONNECTION_IN_PROGRESS_TCP, PORT_TCP);
            UdpCheckString = string.Format(LocalizedStrings.CONNECTION_IN_PROGRESS_UDP, PORT_UDP);
            RoundTripTimeCheckString = LocalizedStrings.CONNECTION_IN_PROGRESS_ROUND_TRIP_TIME;

            NetworkCheckTextColor = TextColorUnknown;
            InternetCheckTextColor = TextColorUnknown;
            WorkSpacesCheckTextColor = TextColorUnknown;
            TcpCheckTextColor = TextColorUnknown;
            UdpCheckTextColor = TextColorUnknown;
            RoundTripTimeCheckTextColor = TextColorUnknown;

            //load default width and height
            HealthCheckWidth = DEFAULT_GRID_WIDTH;
            HealthCheckHeight = DEFAULT_GRID_HEIGHT;
            HealthCheckBorderHeight = DEFAULT_BORDER_HEIGHT;
        }

        /// <summary>
        /// Gets pop-up box title.
        /// </summary>
        public override string DialogTitle => LocalizedStrings.NETWORK_DIALOG;

        public int HealthCheckWidth
        {
            get => _healthCheckWidth;
            set => Set(() => HealthCheckWidth, ref _healthCheckWidth, value);
        }

        public int HealthCheckHeight
        {
            get => _healthCheckHeight;
            set => Set(() => HealthCheckHeight, ref _healthCheckHeight, value);
        }

        public int HealthCheckBorderHeight
        {
            get => _healthCheckBorderHeight;
            set => Set(() => HealthCheckBorderHeight, ref _healthCheckBorderHeight, value);
        }

        /// <summary>
        /// Holds bitmap image representing status of network check collected from
        /// presenter via <see cref="SetStatuses"/>
        /// </summary>
        public BitmapImage NetworkCheckIcon
        {
            get => _networkCheckIcon;
            set => Set(() => NetworkCheckIcon, ref _networkCheckIcon, value);
        }

        /// <summary>
        /// Holds bitmap image representing status of Internet check collected from
        /// presenter via <see cref="SetStatuses"/>
        /// </summary>
        public BitmapImage InternetCheckIcon
        {
            get => _internetCheckIcon;
            set => Set(() => InternetCheckIcon, ref _internetCheckIcon, value);
        }

        /// <summary>
        /// Holds bitmap image representing status of WorkSpaces environment check collected from
        /// presenter via <see cref="SetStatuses"/>
        /// </summary>
        public BitmapImage WorkSpacesCheckIcon
        {
            get => _workSpacesCheckIcon;
            set => Set(() => WorkSpacesCheckIcon, ref _workSpacesCheckIcon, value);
        }

        /// <summary>
        /// Holds bitmap image representing status of TCP check collected from
        /// presenter via <see cref="SetStatuses"/>
        /// </summary>
        public BitmapImage TcpCheckIcon
        {
            get => _tcpCheckIcon;
            set => Set(() => TcpCheckIcon, ref _tcpCheckIcon, value);
        }

        /// <summary>
        /// Holds bitmap image representing status of UDP connection check collected from
        /// presenter via <see cref="SetStatuses"/>
        /// </summary>
        public BitmapImage UdpCheckIcon
        {
            get => _udpCheckIcon;
            set => Set(() => UdpCheckIcon, ref _udpCheckIcon, value);
        }

        /// <summary>
        /// Holds bitmap image representing status of round trip time check collected from
        /// presenter via <see cref="SetStatuses"/>
        /// </summary>
        public BitmapImage RoundTripTimeCheckIcon
        {
            get => _roundTripTimeCheckIcon;
            set => Set(() => RoundTripTimeCheckIcon, ref _roundTripTimeCheckIcon, value);
        }

        /// <summary>
        /// Holds network check message string collected from
        /// presenter via <see cref="SetStatuses"/>
        /// </summary>
        public string NetworkCheckString
        {
            get => _networkCheckString;
            set => Set(() => NetworkCheckString, ref _networkCheckString, value);
        }

        /// <summary>
        /// Holds Internet check message string collected from
        /// presenter via <see cref="SetStatuses"/>
        /// </summary>
        public string InternetCheckString
        {
            get => _internetCheckString;
            set => Set(() => InternetCheckString, ref _internetCheckString, value);
        }

        /// <summary>
        /// Holds WorkSpaces environment check message string collected from
        /// presenter via <see cref="SetStatuses"/>
        /// </summary>
        public string WorkSpacesCheckString
        {
            get => _workSpacesCheckString;
            set => Set(() => WorkSpacesCheckString, ref _workSpacesCheckString, value);
        }

        /// <summary>
        /// Holds TCP check message string collected from
        /// presenter via <see cref="SetStatuses"/>
        /// </summary>
        public string TcpCheckString
        {
            get => _tcpCheckString;
            set => Set(() => TcpCheckString, ref _tcpCheckString, value);
        }

        /// <summary>
        /// Holds UDP connection message string collected from
        /// presenter via <see cref="SetStatuses"/>
        /// </summary>
        public string UdpCheckString
        {
            get => _udpCheckString;
            set => Set(() => UdpCheckString, ref _udpCheckString, value);
        }

        /// <summary>
        /// Holds round trip time check message string collected from
        /// presenter via <see cref="SetStatuses"/>
        /// </summary>
        public string RoundTripTimeCheckString
        {
            get => _roundTripTimeCheckString;
            set => Set(() => RoundTripTimeCheckString, ref _roundTripTimeCheckString, value);
        }

        /// <summary>
        ///  Holds color of message text, where color is dependent on status of network check
        /// </summary>
        public Brush NetworkCheckTextColor
        {
            get => _networkCheckTextColor;
            set => Set(() => NetworkCheckTextColor, ref _networkCheckTextColor, value);
        }

        /// <summary>
        ///  Holds color of message text, where color is dependent on status of Internet check
        /// </summary>
        public Brush InternetCheckTextColor
        {
            get => _internetCheckTextColor;
            set => Set(() => InternetCheckTextColor, ref _internetCheckTextColor, value);
        }

        /// <summary>
        ///  Holds color of message text, where color is dependent on status of WorkSpaces environment check
        /// </summary>
        public Brush WorkSpacesCheckTextColor
        {
            get => _workSpacesCheckTextColor;
            set => Set(() => WorkSpacesCheckTextColor, ref _workSpacesCheckTextColor, value);
        }

        /// <summary>
        ///  Holds color of message text, where color is dependent on status of TCP check
        /// </summary>
        public Brush TcpCheckTextColor
        {
            get => _tcpCheckTextColor;
            set => Set(() => TcpCheckTextColor, ref _tcpCheckTextColor, value);
        }

        /// <summary>
        ///  Holds color of message text, where color is dependent on status of UDP connection check
        /// </summary>
        public Brush UdpCheckTextColor
        {
            get => _udpCheckTextColor;
            set => Set(() => UdpCheckTextColor, ref _udpCheckTextColor, value);
        }

        /// <summary>
        ///  Holds color of message text, where color is dependent on status of round trip time check
        /// </summary>
        public Brush RoundTripTimeCheckTextColor
        {
            get => _roundTripTimeCheckTextColor;
            set => Set(() => RoundTripTimeCheckTextColor, ref _roundTripTimeCheckTextColor, value);
        }


        /// <summary>
        /// Sets collected health check statuses from presenter to list of statuses member of the view model
        /// </summary>
        public void SetStatuses(List<HealthCheckResultType> statuses)
        {
            // The presenter's list is stored by reference, not copied; its index order must match
            // HealthCheckName.
            _statuses = statuses;

            LoadStatuses();

            return;
        }

        /// <summary>
        /// True when there is no messaging description or the user is not authenticated; either one
        /// hides the messaging view.
        /// </summary>
        private bool shouldNotShowNetworkTelemetryMessage()
        {
            return string.IsNullOrEmpty(MessagingDescription) || !IsAuthenticated ? true : false;
        }

        /// <summary>
        /// Load statuses as message string and icon
        /// </summary>
        private void LoadStatuses()
        {
            // Index i is cast straight to HealthCheckName, so a list longer than the string arrays
            // (beyond General) would index out of range.
            for (var i = 0; i < _statuses.Count; i++)
            {
                // General has no row in the dialog and no string entry, so it is skipped.
                if (i != (int)HealthCheckName.General)
                {
                    LoadStatusStringAndIcon(_statuses[i], (HealthCheckName)i);
                }
            }

            bool hideMessagingView = shouldNotShowNetworkTelemetryMessage();
            if (hideMessagingView)
            {
                HealthCheckHeight = REDUCED_GRID_HEIGHT;
            }
            else
            {
                HealthCheckHeight = DEFAULT_GRID_HEIGHT;
            }

            // Streaming overrides the height chosen above: width is reset, the border is removed
            // and the height is 69 or INSTREAMING_GRID_HEIGHT depending on the messaging view.
            if (IsStreaming)
            {
                _view?.hideGridPanels();

                HealthCheckWidth = DEFAULT_GRID_WIDTH;
                HealthCheckBorderHeight = 0;
                if (hideMessagingView)
                {
                    HealthCheckHeight = 69;
                }
                else
                {
                    HealthCheckHeight = INSTREAMING_GRID_HEIGHT;
                }
            }
            
            return;
        }

        /// <summary>
        /// Determine whether check was a success or failure and obtain message string and color accordinly
        /// While using <see cref="UpdateImageAndText"/> update matching icons and strings in UI.
        /// </summary>
        private void LoadStatusStringAndIcon(HealthCheckResultType healthCheckResultType, HealthCheckName healthCheckName)
        {
            // Runs synchronously on the application dispatcher, because status updates may come
            // from a non-UI thread and BitmapImage and bound properties need the UI thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                string textField;
                string pathToIconImage;
                Brush textColor;

                // Succeeded
                if (healthCheckResultType.Equals(HealthCheckResultType.Succeeded))
                {
                    // Format arguments are Region then RoundTripTime; a format uses only the
                    // placeholders it contains, so unused ones are ignored.
                    textField = string.Format(_successStrings[(int)healthCheckName], Region, RoundTripTime);

                    pathToIconImage = GetPathToSuccessImage();
                    textColor = TextColorKnown;
                }
                // in progress
                else if (healthCheckResultType.Equals(HealthCheckResultType.InProgress))
                {
                    textField = string.Format(_inProgressStrings[(int)healthCheckName], Region);
                    
                    pathToIconImage = GetPathToEmptyImage();
                    textColor = TextColorUnknown;
                }
                // warning
                else if (healthCheckResultType.Equals(HealthCheckResultType.OnlyPartialSuccess))
                {
                    textField = string.Format(_warningStrings[(int)healthCheckName], Region, RoundTripTime);
                    pathToIconImage = GetPathToWarningImage();
                    textColor = TextColorKnown;
                }
                // unavailable
                else if (healthCheckResultType.Equals(HealthCheckResultType.Unavailable))
                {
                    textField = string.Format(_unavailableStrings[(int) healthCheckName], Region);
                    pathToIconImage = GetPathToEmptyImage();
                    textColor = TextColorUnknown;
                }
                // firewall blocks 4195
                else if (healthCheckResultType.Equals(HealthCheckResultType.WSPFirewallBlocked))
                {
                    // Ports are passed as TCP then WSP here and WSP then TCP in the next branch,
                    // so the same warning format names the other blocked port.
                    textField = string.Format(_warningStrings[(int)healthCheckName], PORT_TCP, WSP_PORT);
                    pathToIconImage = GetPathToWarningImage();
                    textColor = TextColorKnown;
                }
                // firewall blocks 4172
                else if (healthCheckResultType.Equals(HealthCheckResultType.PCoIPFirewallBlocked))
                {
                    textField = string.Format(_warningStrings[(int)healthCheckName], WSP_PORT, PORT_TCP);
                    pathToIconImage = GetPathToWarningImage();
                    textColor = TextColorKnown;
                }
                // failed
                else
                {
                    textField = string.Format(_failureStrings[(int) healthCheckName], Region, RoundTripTime);
                    pathToIconImage = GetPathToErrorImage();
                    textColor = TextColorKnown;
                }

                var bitmapResourceLoader = new BitmapImage(new Uri(pathToIconImage, UriKind.RelativeOrAbsolute));
                UpdateImageAndText(healthCheckName, textField, textColor, bitmapResourceLoader);
            });
        }

        /// <summary>
        /// Sets text field, text color, and image for corresponding status and updates UI, done in UI thread due to constraints within wpf
        /// </summary>
        private void UpdateImageAndText(HealthCheckName healthCheckName, string textField, Brush textColor, BitmapImage newImage)
        {
            // These checks are separate ifs, not else-ifs, so the streaming/round-trip block below
            // also runs for every check.
            if (healthCheckName.Equals(HealthCheckName.Network))
            {
                NetworkCheckString = textField;
                NetworkCheckTextColor = textColor;
                // The caller is already on the dispatcher thread, so CurrentDispatcher here is
                // that same dispatcher and Invoke runs the assignment at once.
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    return NetworkCheckIcon = newImage;
                });
            }

            if (healthCheckName.Equals(HealthCheckName.Internet))
            {
                InternetCheckString = textField;
                InternetCheckTextColor = textColor;
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    return InternetCheckIcon = newImage;
                });
            }

            if (healthCheckName.Equals(HealthCheckName.WorkSpaces))
            {
                WorkSpacesCheckString = textField;
                WorkSpacesCheckTextColor = textColor;
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    return WorkSpacesCheckIcon = newImage;
                });
            }

            if (healthCheckName.Equals(HealthCheckName.Tcp))
            {
                TcpCheckString = textField;
                TcpCheckTextColor = textColor;
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    return TcpCheckIcon = newImage;
                });
            }

            if (healthCheckName.Equals(HealthCheckName.Udp))
            {
                UdpCheckString = textField;
                UdpCheckTextColor = textColor;
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    return UdpCheckIcon = newImage;
                });
            }

            // Every call ends here: while streaming, the Network row is overwritten with this
            // check's result, so after a full load it shows the last check processed; otherwise
            // the RoundTripTime row is overwritten the same way.
            if (IsStreaming)
            {
                NetworkCheckString = textField;
                NetworkCheckTextColor = textColor;
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    return NetworkCheckIcon = newImage;
                });
            }
            else
            {
                RoundTripTimeCheckString = textField;
                RoundTripTimeCheckTextColor = textColor;
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    return RoundTripTimeCheckIcon = newImage;
                });
            }
        }

        public void SetView(IHealthCheckPopUpItem view)
        {
            _view = view;
        }

        /// <summary>
        /// Values double as indices into the status list and the string arrays; renumbering breaks
        /// both.
        /// </summary>
        private enum HealthCheckName
        {
            Network = 0,
            Internet = 1,
            WorkSpaces = 2,
            Tcp = 3,
            Udp = 4,
            RoundTripTime = 5,
            General = 6
        }
        
        /// <summary>
        /// Sets localized region as received by presenter for health check body text
        /// </summary>
        /// <param name="localizedRegion"></param>
        public void SetRegion(string localizedRegion)
        {
            // Stored in a static property, so the region is shared by all instances of this view
            // model.
            Region = localizedRegion;
        }

        /// <summary>
        /// Sets text viewer endpoint and messaging customizable description within GA mode.
        /// </summary>
        public void SetMessagingAssets(string messagingDescription, string cssEndpoint)
        {
            TextViewerEndpoint = cssEndpoint;
            MessagingDescription = messagingDescription;
        }

        /// <summary>
        /// Sets IsStreaming to true or false within GA mode for hiding landing page elements
        /// </summary>
        public void SetIsStreaming(bool isStreaming)
        {
            // Static, so the streaming flag persists across dialog instances and applies to the
            // next LoadStatuses.
            IsStreaming = isStreaming;
        }

        /// <summary>
        /// Sets IsAuthenticated to true or false within GA mode for hiding customizable telemetry messaging
        /// </summary>
        public void SetIsAuthenticated(bool isAuthenticated)
        {
            IsAuthenticated = isAuthenticated;
        }

        private string GetPathToSuccessImage()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                PathToSuccessIcon);
        }

        private string GetPathToErrorImage()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                PathToErrorIcon);
        }

        private string GetPathToEmptyImage()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                PathToEmptyIcon);
        }

        private string GetPathToWarningImage()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                PathToWarningIcon);
        }

        public void ShowErrorWithoutRetry(string localizedMessage)
        {
        }

        public void ShowErrorWithRetry(string localizedMessage)
        {
        }
    }
}
