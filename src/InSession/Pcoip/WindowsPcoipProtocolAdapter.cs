/*
 * Connects the session window manager to the native PCoIP client library. Initialize sets up
 * native logging, registers the connection, topology, keyboard-state and cursor callbacks, and
 * then connects to the target described by the prepared resource. From there, native callbacks
 * drive the session: a stack-ready state triggers a topology request, and incoming topologies bind
 * each session window's image buffer to a native display buffer. Buffer-set callbacks then refresh
 * the dirty regions. Scan code, Unicode and mouse input is turned into native send calls, and
 * lock-key states are synced in both directions. Window work raised from callbacks is posted
 * through ExecuteOnMainThread.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using WorkSpacesClient.Binding.Windows.PCoIP;
using WorkspacesClient.Binding.Windows;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Protocol;
using WorkSpacesClient.Common.Protocol.ProtocolAdapter;
using WorkSpacesClient.Common.InSession.Application;
using WorkSpacesClient.Common.Entity.Exceptions;
using WorkSpacesClient.Common.InSession;
using WorkSpacesClient.Common.InSession.Plugins;
using WorkSpacesClient.Common.Services.Metrics;
using WorkSpacesClient.Windows.InSession.Mouse;
using WorkSpacesClient.Windows.InSession.Screen;
using WorkSpacesClient.Windows.WindowManager;
using WorkSpacesClient.Windows.InSession.Keyboard;

namespace WorkSpacesClient.Windows.InSession.Pcoip
{
    public class WindowsPcoipProtocolAdapter : IProtocolAdapter, IKeyboardEventProtocolAdapter, IMouseEventProtocolAdapter, IProtocolSettingsAdapter, ISetupProtocolAdapter, ITopologyUpdateProtocolAdapter, IKeyboardLockKeySyncAdapter,
        ISessionMetricsAdapter
    {
        private IWpfWindowManager _windowManager;
        private readonly IDevice _device;
        private PreparedResource _resource;
        private IInSessionMetricTracker _inSessionMetricTracker;

        /// <summary>
        /// The callback delegates are created once in the constructor and kept in fields, so the
        /// instances handed to native registration stay reachable for as long as the adapter lives.
        /// </summary>
        private CsCallback_pcoip_client_connection_state_callback connectionStateCallback;
        private CsCallback_pcoip_client_display_topology_callback2 topologyCallback;
        private CsCallback_pcoip_client_display_buffer_set displayBufferUpdate;

        private CsCallback_pcoip_client_cursor_callback _cursorCallback;
        private CsCallback_pcoip_client_keyboard_state_callback _keyboardStateCallback;

        /// <summary>
        /// Set just before connecting and cleared on disconnect. Every native callback except the
        /// connection-state one returns early while this is false.
        /// </summary>
        private bool _isInitialized = false;
        private bool _isConnected = false;
        /// <summary>
        /// True from the first INITIALIZING or STARTING state until the next other state, so
        /// BeginReconnectSession and EndReconnectSession are each posted once per reconnect.
        /// </summary>
        private bool _isReconnecting = false;
        private bool _isShuttingDown = false;
        /// <summary>
        /// An int rather than a bool so Interlocked.Exchange can set it atomically. It is never
        /// reset, so DisconnectSession runs its body at most once per adapter.
        /// </summary>
        private int _isDisconnected = 0;
        /// <summary>
        /// Latches on the first display buffer update so the streaming-success metric is emitted
        /// only once.
        /// </summary>
        private bool _streamingSuccess = false;

        private System.Windows.Media.PixelFormat _format = PixelFormats.Bgr32;

        private Action<LockKeyStates> _updateWorkspaceLockKeyStatesAction;

        public IAVPlugin AVPlugin => null;

        public string Name => nameof(Protocols.Pcoip);

        /// <summary>
        /// Write-only. While true, connection-state callbacks are logged and ignored.
        /// </summary>
        public bool ShuttingDown { set => _isShuttingDown = value; }

        public WindowsPcoipProtocolAdapter(IWpfWindowManager windowManager, IDevice device)
        {
            _windowManager = windowManager;
            _device = device;

            connectionStateCallback = PcoipClientConnectionStateCallback;
            topologyCallback = TopologyCallback;
            displayBufferUpdate = DisplayBufferSetCallback;


            _cursorCallback = CursorCallback;
            _keyboardStateCallback = KeyboardStateCallback;
        }

        /// <summary>
        /// Called by native code when the keyboard state changes. Lock states are forwarded only
        /// when native marks them valid (locks_is_valid == 1) and a listener has been set through
        /// SetKeyboardStateUpdatedCallback.
        /// </summary>
        private void KeyboardStateCallback(IntPtr kbd_state, IntPtr user_arg)
        {
            if (_isInitialized == false)
            {
                return;
            }
            var pcoipKeyboardState = PcoipKeyboardStateMapper.MapFrom(kbd_state);

            if (pcoipKeyboardState.locks_is_valid == 1 && _updateWorkspaceLockKeyStatesAction != null)
            {
                var lockKeyStates = PcoipKeyboardStateMapper.MapFrom(pcoipKeyboardState);
                _updateWorkspaceLockKeyStatesAction?.Invoke(lockKeyStates);
            }
        }

        public void SetResource(PreparedResource preparedResource)
        {
            _resource = preparedResource;
        }

        public void SetMetricsTracker(IInSessionMetricTracker inSessionMetricTracker)
        {
            _inSessionMetricTracker = inSessionMetricTracker;
        }

        /// <summary>
        /// Order matters here. Logging setup reads _resource.SessionId and the tracker is started
        /// at the end, so SetResource and SetMetricsTracker must be called first. The callbacks are
        /// registered before connecting so that they receive connection events.
        /// </summary>
        public void Initialize()
        {
            SetupPcoipLogging();

            PcoipCoreWrapper.pcoip_client_init(new PcoipClientInitData { feature_flags = 0, usb_whiteblack_list_filename = "" });

            PcoipCoreWrapper.pcoip_client_connection_state_callback_register(connectionStateCallback, IntPtr.Zero);

            PcoipCoreWrapper.pcoip_client_display_topology_callback_register(topologyCallback, IntPtr.Zero);

            PcoipCoreWrapper.pcoip_client_keyboard_state_callback_register(_keyboardStateCallback, IntPtr.Zero);

            PcoipCoreWrapper.pcoip_client_cursor_callback_register(_cursorCallback, IntPtr.Zero);

            sPCOIP_CLIENT_TARGET pcoipClientTarget = new sPCOIP_CLIENT_TARGET
            {
                connect_tag = _resource.ConnectionTag,
                hostname = "testhostname.example",
                ip_addr = _resource.Ip,
                port = _resource.Port.ToString(),
                session_id = _resource.SessionId,
                sni = _resource.Sni,
            };

            // No alternate targets and no gateway ticket are supplied; both are marked with valid
            // = 0.
            sPCOIP_CLIENT_ALT_TARGETS altTargets = new sPCOIP_CLIENT_ALT_TARGETS
            {
                num_alt_targets = 0,
                valid = 0,
            };

            sPCOIP_CLIENT_GATEWAY_TICKET gatewayTicket = new sPCOIP_CLIENT_GATEWAY_TICKET
            {
                valid = 0,
                create_time = string.Empty,
                expiry_time = string.Empty,
                data = string.Empty
            };

            // Set before pcoip_client_connect so that callbacks raised during connection are not
            // discarded by their _isInitialized checks.
            _isInitialized = true;
            // Native event filtering follows the application's protocol log level.
            PcoipCoreWrapper.tera_event_set_filter_mode((int)Log.GetProtocolLogLevel());
            PcoipCoreWrapper.pcoip_client_connect(pcoipClientTarget, altTargets, gatewayTicket, 1);

            _inSessionMetricTracker.Start();
        }

        /// <summary>
        /// Posted to the main thread once the stack reports ready; before that it does nothing.
        /// </summary>
        public void RequestTopology()
        {
            if (_isConnected == false) return;

            var monitorTopologies = _windowManager.GetProtocolTopologies();
            
            foreach (var topology in monitorTopologies)
            {
                Log.Debug($"Topology request {topology.ScreenArea}");
            }

            var topologiesToProtocolFormat = TopologyCallbackMapper.MapTopologiesToPcoip(monitorTopologies);
            var numberDisplays = (uint)monitorTopologies.Count;
            // One display uses desktop mode and more than one uses topology mode.
            var desktopMode = PCoIPClientDesktopMode.PCOIP_TOPOLOGY;
            if (numberDisplays == 1) desktopMode = PCoIPClientDesktopMode.PCOIP_DESKTOP;
            // The primary display is the one whose screen area starts at (0,0). For screens at
            // (-1920,0) and (0,0) the index is 1. First throws if no topology sits at the origin.
            var primaryIndex = monitorTopologies.Select((topology, index) => new {topology, index})
                .First(e => e.topology.ScreenArea.X == 0 && e.topology.ScreenArea.Y == 0).index;
           
            PcoipCoreWrapper.pcoip_client_display_topology_request(numberDisplays, topologiesToProtocolFormat, (uint)primaryIndex, desktopMode);
        }

        /// <summary>
        /// Returns the list unchanged.
        /// </summary>
        public List<Common.Protocol.Topology> AdjustScreenLocationsBasedOnProtocol(List<Common.Protocol.Topology> topologies)
        {

            return topologies;
        }

        public void DisconnectSession()
        {
            if (Interlocked.Exchange(ref _isDisconnected, 1) != 0) return;

            // The tracker stop and the native disconnect happen only if Initialize ran. Clearing
            // the lock-key action stops further forwarding to the workspace.
            if (_isInitialized)
            {
                _isInitialized = false;
                _updateWorkspaceLockKeyStatesAction = null;
                
                _inSessionMetricTracker.Stop();

                PcoipCoreWrapper.pcoip_client_disconnect();
            }
        }

        public void ShutDown()
        {
            // Exits the native client and reports streaming stopped to the window manager. Unlike
            // DisconnectSession, this has no once-only guard.
            PcoipCoreWrapper.pcoip_client_exit();
            _windowManager.UpdateAppState(WorkspaceAppState.StreamingStopped, true);
        }

        /// <summary>
        /// Extended keys are encoded by adding 0x100 to the scan code, so extended scan code 0x1D
        /// is sent as 0x11D. ScanCodeUp uses the same encoding so that press and release match.
        /// </summary>
        public void ScanCodeDown(uint scancode, bool isExtended)
        {
            if (isExtended)
            {
                scancode = scancode + 0x100;
            }

            PcoipCoreWrapper.pcoip_client_keyboard_key_send(scancode, (byte)pcoip_keyboard_event_enum.KEYBOARD_EVENT_HIDPRESS);
        }

        public void ScanCodeUp(uint scancode, bool isExtended)
        {
            if (isExtended)
            {
                scancode = scancode + 0x100;
            }
            PcoipCoreWrapper.pcoip_client_keyboard_key_send(scancode, (byte)pcoip_keyboard_event_enum.KEYBOARD_EVENT_HIDRELEASE);
        }

        /// <summary>
        /// Virtual key codes are not forwarded to PCoIP; they are only logged.
        /// </summary>
        public void VirtualKeyCodeDown(int keycode)
        {
            Log.Info("A keycode Down was sent to PCoIP, which is not supported");
        }

        public void VirtualKeyCodeUp(int keycode)
        {
            Log.Info("A keycode Up was sent to PCoIP, which is not supported");
        }

        /// <summary>
        /// The char is sent as its UTF-16 code unit value with a Unicode press event; UnicodeUp
        /// sends the matching release.
        /// </summary>
        public void UnicodeDown(char unicodeCharacter)
        {
            PcoipCoreWrapper.pcoip_client_keyboard_key_send(unicodeCharacter, (byte)pcoip_keyboard_event_enum.KEYBOARD_EVENT_UNICODEPRESS);
        }

        public void UnicodeUp(char unicodeCharacter)
        {
            PcoipCoreWrapper.pcoip_client_keyboard_key_send(unicodeCharacter, (byte)pcoip_keyboard_event_enum.KEYBOARD_EVENT_UNICODERELEASE);
        }

        public bool SetKeyboardLanguage(string language)
        {
            return true;
        }

        /// <summary>
        /// Turns a point relative to the agent-perceived window rectangle into an absolute point
        /// over the bounding rectangle of all session screens. It then clamps the point to that
        /// rectangle and scales it to the 0..65535 range.
        /// </summary>
        public void SendMouseEvent(int x, int y, Rectangle agentPerceivedRect, MouseAdapter.MouseButtonPressedState mouseButtonPressedState, MouseAdapter.MouseButtonChanged buttonChanged)
        {
            var boundingRectangle = _windowManager.GetBoundingRectangle();

            var maxX = boundingRectangle.Right - 1; //Monitor.Right = Monitor.Left + Monitor.Width
            var maxY = boundingRectangle.Bottom - 1; //Monitor.Bottom = Monitor.Top + Monitor.Height
            var XminusW = boundingRectangle.Width - 1;
            var YminusH = boundingRectangle.Height - 1;

            var cursorX = agentPerceivedRect.X + x;
            var cursorY = agentPerceivedRect.Y + y;

            //if cursor is out of bound (left offset), adjust the cursor to monitor's left boundary. if we do not adjust, we will get negative coordinate for cursor.
            //if cursor is out of bound (right offset), adjust the cursor to monitor's right boundary.
            var cursorXInBound = Math.Clamp(cursorX, boundingRectangle.Left, maxX);
            var cursorYInBounds = Math.Clamp(cursorY, boundingRectangle.Top, maxY);

            //map the point coords into a range of [0,0] to [65535,65535], as required by PCoIPClient
            var factorX = ((double)0xFFFF) / XminusW;
            var factorY = ((double)0xFFFF) / YminusH;

            var mappedX = (int)((cursorXInBound - boundingRectangle.X) * factorX);
            var mappedY = (int)((cursorYInBounds - boundingRectangle.Y) * factorY);

            //build flag values
            uint flags = 0;
            // Button bits are left 0x01, middle 0x02 and right 0x04, so holding left and right
            // gives 0x05.
            if (mouseButtonPressedState.LeftPressed) flags += 0x01;
            if (mouseButtonPressedState.MiddlePressed) flags += 0x02;
            if (mouseButtonPressedState.RightPressed) flags += 0x04;

            // The vertical wheel delta is negated before it is sent.
            PcoipCoreWrapper.pcoip_client_mouse_send_absolute(mappedX, mappedY, -mouseButtonPressedState.MouseWheelChangedY, flags);
        }

        public void SendMouseMoveEvent(int x, int y, Rectangle agentPerceivedRect, MouseAdapter.MouseButtonPressedState mouseButtonPressedState)
        {
            SendMouseEvent(x, y, agentPerceivedRect, mouseButtonPressedState, MouseAdapter.MouseButtonChanged.NoChange);
        }

        /// <summary>
        /// Runs on a native thread, so window work is posted to the main thread. STACK_READY marks
        /// the session connected and requests topology. WAITING_FOR_IDLE closes the in-session
        /// window with a reason mapped from the disconnect cause. INITIALIZING and STARTING mark it
        /// not connected.
        /// </summary>
        public void PcoipClientConnectionStateCallback(PCoIPClientConnectState state, ePCOIP_DISCONNECT_CAUSE cause, PCoIPAuth authState, IntPtr user_arg)
        {

            if (_isShuttingDown)
            {
                Log.Debug($"PcoipClientConnectionCallback early return due to shuttingdown Connection Changed to {state} with {cause}");
                return;
            }
            else
            {
                Log.Debug($"PcoipClientConnectionCallback Connection Changed to {state} with {cause}");
            }

            if (state == PCoIPClientConnectState.PCOIP_CONNECT_STACK_READY)
            {
                _isConnected = true;
                _windowManager.ExecuteOnMainThread(RequestTopology);
            }
            else if (state == PCoIPClientConnectState.PCOIP_CONNECT_WAITING_FOR_IDLE)
            {
                _isConnected = false;
                _windowManager.ExecuteOnMainThread(() =>
                {
                    _windowManager.CloseInSession(cause.ToDisconnectReson(), cause.ToString());
                });
            }
            else if (state == PCoIPClientConnectState.PCOIP_CONNECT_SESSION_INITIALIZING)
            {
                _isConnected = false;
            }
            else if (state == PCoIPClientConnectState.PCOIP_CONNECT_SESSION_STARTING)
            {
                _isConnected = false;
            }


            // Entering INITIALIZING or STARTING begins a reconnect once. Any other state while
            // reconnecting ends it, including STACK_READY and WAITING_FOR_IDLE.
            if (state == PCoIPClientConnectState.PCOIP_CONNECT_SESSION_INITIALIZING 
                || state == PCoIPClientConnectState.PCOIP_CONNECT_SESSION_STARTING)
            {
                if (!_isReconnecting)
                {
                    _isReconnecting = true;
                    _windowManager.ExecuteOnMainThread(() =>
                    {
                        _windowManager.BeginReconnectSession();
                    });
                }
            }
            else if(_isReconnecting)
            {
                _isReconnecting = false;
                _windowManager.ExecuteOnMainThread(() =>
                {
                    _windowManager.EndReconnectSession();
                });
            }

        }

        /// <summary>
        /// Maps the native topology array and reorders the windows to match. Then, for each window
        /// that has a topology, it rebinds the image buffer: the old native buffer is cleared, the
        /// view and agent-perceived sizes are set to the screen area, and a new buffer of that size
        /// goes to native with displayBufferUpdate as its refresh callback. Windows or topologies
        /// beyond the smaller of the two counts are left untouched.
        /// </summary>
        private void TopologyCallback(uint numDisplays, IntPtr topologyPointer, IntPtr userArg)
        {
            if (_isInitialized == false)
            {
                return;
            }

            Log.Debug($"TopologyCallback Called [{DateTime.Now}]");
            var topologies = TopologyCallbackMapper.MapPointerToTopologies(numDisplays, topologyPointer);

            _windowManager.ExecuteOnMainThread(() =>
            {
                _windowManager.RealignWindowOrderBasedOnRetrievedTopologies(topologies);

                for (var index = 0; index < _windowManager.GetInsessionWindowCount() && index < topologies.Count; index++)
                {
                    PcoipCoreWrapper.pcoip_client_display_buffer_clear(index);
                    var topology = topologies[index];
                    _windowManager.UpdateWindowViewSize(index, topology.ScreenArea);
                    _windowManager.SetAgentPerceivedWindowDimension(index, topology.ScreenArea);
                    _windowManager.ResetImageSource(index);
                    var imageBuffer = _windowManager.GetImageBuffer(index);
                    PcoipCoreWrapper.pcoip_client_display_buffer_set(index, imageBuffer, topology.ScreenArea.Width, topology.ScreenArea.Height,
                        TopologyCallbackMapper.MapRotationToPcoipRotation(topology.Rotation), displayBufferUpdate, IntPtr.Zero);
                }
            });
        }

        /// <summary>
        /// Shape updates replace the cursor, a hide update clears it by passing null, and location
        /// updates are only logged. Exceptions are logged at debug level and swallowed so they do
        /// not escape into the native caller.
        /// </summary>
        private void CursorCallback(PCoIPClientCursorUpdate updateEvent, IntPtr data, IntPtr userArg)
        {
            if (_isInitialized == false)
            {
                return;
            }

            try
            {
                if (updateEvent == PCoIPClientCursorUpdate.PCOIP_CURSOR_UPDATE_SHAPE)
                {
                    var shapeData = PCoIPCursorCallbackMapper.MapPointerToShapeData(data);
                    CreateCursor(shapeData);
                }
                else if (updateEvent == PCoIPClientCursorUpdate.PCOIP_CURSOR_UPDATE_VISIBILITY)
                {
                    var isVisible = PCoIPCursorCallbackMapper.MapPointerToVisibility(data);
                    Log.Verbose($"Mouse Cursor Visibility = {isVisible}");
                    // Becoming visible leaves the current cursor as it is.
                    if (isVisible)
                    {
                        return;
                    }
                    _windowManager.UpdateCursor(null);
                }
                else if (updateEvent == PCoIPClientCursorUpdate.PCOIP_CURSOR_UPDATE_LOCATION)
                {
                    var cursorLocation = PCoIPCursorCallbackMapper.MapPointerToCursorLocation(data);
                    Log.Verbose("Cursor: location X:{0} Y:{1}", cursorLocation.X, cursorLocation.Y);
                }
            }
            catch (Exception e)
            {
                Log.Debug($"Exception caught while creating / updating cursor: {e}");
            }
        }

        /// <summary>
        /// Invalid data falls back to the arrow cursor. Image shapes and masked shapes with 32-bit
        /// AND depth go through CreateImageCursor, and 1-bit masked shapes are split into masks. A
        /// shape type that is neither Image nor Masked leaves cursor null, which UpdateCursor
        /// receives just as it does when hiding.
        /// </summary>
        private void CreateCursor(ShapeData cursorShape)
        {
            System.Windows.Forms.Cursor cursor = null;
            cursorShape.LogCursorSummary();

            if (!cursorShape.IsValid())
            {
                Log.Verbose("Invalid Cursor Data Received. Defaulting to Arrow Cursor");
                cursorShape.LogCursor();
                cursor = System.Windows.Forms.Cursors.Arrow;
            }
            else if (cursorShape.ShapeDataType == ShapeDataType.Image)
            {
                cursor = CursorManager.CreateImageCursor(cursorShape);
            }
            else if (cursorShape.ShapeDataType == ShapeDataType.Masked)
            {
                if (cursorShape.AndDepth == 1)
                {
                    cursorShape.LogCursor();
                    var maskedShape = new MaskedShapeData(cursorShape);
                    // Data holds the AND mask followed by the XOR mask. A 256-byte buffer splits
                    // into bytes 0-127 for AND and bytes 128-255 for XOR.
                    maskedShape.AndData = maskedShape.Data.Take(maskedShape.Data.Length / 2).ToArray();
                    maskedShape.XorData = maskedShape.Data.Skip(maskedShape.Data.Length / 2).ToArray();
                    maskedShape.ApplyEdgeBuffer = true;
                    cursor = CursorManager.CreateMaskedCursor(maskedShape);
                }
                else if (cursorShape.AndDepth == 32)
                {
                    cursor = CursorManager.CreateImageCursor(cursorShape);
                }
                else
                {
                    Log.Verbose("Invalid Cursor Data Received (and case not caught as expected). Defaulting to Arrow Cursor");
                    cursor = System.Windows.Forms.Cursors.Arrow;
                }
            }

            _windowManager.UpdateCursor(cursor);
        }

        /// <summary>
        /// Native code calls this when a region of a display buffer changes. The first call records
        /// streaming success, and every call refreshes that display's dirty rectangle.
        /// </summary>
        private void DisplayBufferSetCallback(int display_id, int x, int y, int w, int h, IntPtr user_arg)
        {
            if (_isInitialized == false)
            {
                return;
            }

            if (!_streamingSuccess)
            {
                Log.Info("PCoIP Workspace StreamingSuccess");
                Metric.Emit(Operation.StreamingSuccess, MetricResult.Success);
                _streamingSuccess = true;
            }

            var dirtyRectangle = new Rectangle(x, y, w, h);
            _windowManager.RefreshScreen(display_id, dirtyRectangle);
        }

        /// <summary>
        /// Starts native event logging to a file named from the protocol and a new GUID, in a pcoip
        /// folder. AppDataFolder is joined to "logs" with no separator added between them. Any
        /// exception is logged and swallowed, so Initialize still connects.
        /// </summary>
        private void SetupPcoipLogging()
        {
            try
            {
                var logGuid = Guid.NewGuid();
                var logFileName = $"{Protocols.Pcoip}_{logGuid}";
                var logFolder = string.Concat(_device.AppDataFolder, "logs", Path.DirectorySeparatorChar.ToString(), "pcoip");

                PcoipCoreWrapper.tera_event_init_defaults_ext(logFileName, logFolder, null, true, false, false, false, false, 10, true);
                PcoipCoreWrapper.tera_event_set_session_log_id(_resource.SessionId);

                Log.Info("PCoIP Log File Name: " + logFileName);
                Log.Info($"PCoIP Log File Location: {logFolder}{Path.DirectorySeparatorChar}{logFileName}.log");
            }
            catch (Exception e)
            {
                Log.Error("Unable to create folder for pcoip logging", e);
            }
        }

        /// <summary>
        /// This adapter allows at most four session screens.
        /// </summary>
        public int MaxNumberOfScreens => 4;

        public bool SafeTerminateAfterExit => true;

        /// <summary>
        /// Sends a press and release for each lock key whose new state differs from the existing
        /// one, which toggles it in the session. A null on either side does nothing.
        /// </summary>
        public void SyncLockKeys(LockKeyStates newLockKeyStates, LockKeyStates existingLockKeyStates)
        {
            if (newLockKeyStates == null || existingLockKeyStates == null)
            {
                return;
            }

            Log.Debug($"Pcoip Syncing Lock key state CapsLock[{existingLockKeyStates.CapsLock}->{newLockKeyStates.CapsLock}] " +
                      $"Numlock[{existingLockKeyStates.NumLock}->{newLockKeyStates.NumLock}] " +
                      $"ScrollLock[{existingLockKeyStates.ScrollLock}->{newLockKeyStates.ScrollLock}] " +
                      $"Kana[{existingLockKeyStates.Kana}->{newLockKeyStates.Kana}]");

            SyncLockKey(LockKey.CapsLock, newLockKeyStates.CapsLock, existingLockKeyStates.CapsLock);
            SyncLockKey(LockKey.NumLock, newLockKeyStates.NumLock, existingLockKeyStates.NumLock);
            SyncLockKey(LockKey.ScrollLock, newLockKeyStates.ScrollLock, existingLockKeyStates.ScrollLock);
            SyncLockKey(LockKey.Kana, newLockKeyStates.Kana, existingLockKeyStates.Kana);
        }

        public void SetKeyboardStateUpdatedCallback(Action<LockKeyStates> action)
        {
            _updateWorkspaceLockKeyStatesAction = action;
        }

        /// <summary>
        /// Unknown lock keys are logged and ignored. For example, CapsLock going from true to false
        /// maps to Key.CapsLock and sends one down/up pair.
        /// </summary>
        private void SyncLockKey(LockKey lockKey, bool toState, bool fromState)
        {
            if (toState == fromState)
            {
                return;
            }

            Key key;
            switch (lockKey)
            {
                case LockKey.CapsLock:
                    key = Key.CapsLock;
                    break;
                case LockKey.NumLock:
                    key = Key.NumLock;
                    break;
                case LockKey.ScrollLock:
                    key = Key.Scroll;
                    break;
                case LockKey.Kana:
                    key = Key.KanaMode;
                    break;
                default:
                    Log.Warning("Entered PCoIP SyncLockKey without a valid lock key");
                    return;
            }

            var scanCode = KeyboardMap.MapKeyToScanCode(key);
            var isExtended = KeyboardMap.IsExtended(key);
            ScanCodeDown(scanCode, isExtended);
            ScanCodeUp(scanCode, isExtended);
        }

        public bool IsSsigCompleted(out long latency)
        {
            return RetrievePcoipMetric(PCoIPClientStatU32DataEnum.PCOIP_CLIENT_STAT_SSIG_COMPLETED, out latency);
        }

        public bool IsStreaming(out long latency)
        {
            return RetrievePcoipMetric(PCoIPClientStatU32DataEnum.PCOIP_CLIENT_STAT_STREAMING, out latency);
        }

        /// <summary>
        /// A failed read returns 0, the same value as a zero reading.
        /// </summary>
        public long RoundTripTimeLatency()
        {
            if (!RetrievePcoipMetric(PCoIPClientStatU32DataEnum.PCOIP_CLIENT_STAT_ROUND_TRIP_TIME, out var latency))
            {
                return 0;
            }
            return latency;
        }

        /// <summary>
        /// Allocates a native unsigned int, asks native to write the statistic into it, and reads
        /// it only when the call returns nonzero. The pointer is freed on both the success and
        /// failure paths, and on failure latency stays 0.
        /// </summary>
        private bool RetrievePcoipMetric(PCoIPClientStatU32DataEnum operation, out long latency)
        {
            latency = 0;
            var valuePointer = PcoipCoreWrapper.new_unsigned_intp();
            var isRetrieved = PcoipCoreWrapper.pcoip_client_session_stats_get(operation, valuePointer) != 0;
            if (isRetrieved)
            {
                var value = Marshal.PtrToStructure<uint>((IntPtr)SWIGTYPE_p_unsigned_int.getCPtr(valuePointer));
                latency = value;
            }
            PcoipCoreWrapper.delete_unsigned_intp(valuePointer);
            return isRetrieved;
        }

        /// <summary>
        /// Releases the native display buffer bound to the window at this index.
        /// </summary>
        public void CleanupResourcesForWindow(int index)
        {
            PcoipCoreWrapper.pcoip_client_display_buffer_clear(index);
        }

        public AutoReconnectState GetAutoReconnectState()
        {
            return null;
        }
    }
}
