/*
 * Hosts one desktop display in WPF. The protocol writes pixels into a WriteableBitmap's back
 * buffer and calls RefreshScreen, which marks the changed area dirty on the UI thread. Pointer
 * positions in the image are scaled to bitmap pixels before they reach the mouse handler. Calls
 * have an order: UpdateWindowViewSize before ResetImageSource, ResetImageSource before
 * GetImageBuffer, and load before SetPosition.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32.SafeHandles;
using WorkSpacesClient.Common.InSession;
using WorkSpacesClient.Common.Protocol;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.WindowManager;
using WorkSpacesClient.Windows.Infrastructure.Scaling;
using WorkSpacesClient.Windows.InSession.Keyboard;
using WorkSpacesClient.Windows.InSession.Mouse;
using WorkSpacesClient.Windows.UseCases.MenuUseCase;
using WorkSpacesClient.Windows.WindowManager;
using Rectangle = System.Drawing.Rectangle;

namespace WorkSpacesClient.Windows.InSession
{
    /// <summary>
    /// Shows one display of the desktop: the protocol draws into the window's image buffer, and
    /// the window's keys, pointer and focus go to the session's handlers. In full screen it
    /// covers its screen, and its menu drops down from the top edge in overlayWindow.
    /// A window the user closes ends the session; the window manager then closes them all.
    /// The window manager sends the layout, so the topology handler is not kept.
    /// </summary>
    public partial class SessionWindow : Window, ISessionWindow
    {
        /// <summary>
        /// Shared by every session window and the main window, which is why registration is undone
        /// in OnClosed.
        /// </summary>
        private readonly MenuCoordinator _menuCoordinator;
        private readonly IWpfWindowManager _windowManager;
        private WindowsMouseEventHandler _mouseEventHandler;
        private IWindowsKeyboardSyncHandler _keyboardHandler;
        private FocusEvent _focusEvent;
        private WriteableBitmap _bitmap;
        /// <summary>
        /// The size for the next bitmap; it only takes effect when ResetImageSource runs.
        /// </summary>
        private Rectangle _screenArea;
        /// <summary>
        /// Handed unchanged to the mouse handler with every move, button and wheel event.
        /// </summary>
        private Rectangle _agentPerceivedRect;
        /// <summary>
        /// Lets OnClosing tell a close started by the session from one started by the user.
        /// </summary>
        private bool _isClosedBySession;

        /// <summary>
        /// Null until OnLoaded runs. SetPosition uses it without a check, so it must run after
        /// load; OnWindowMouseMove uses ?. for the same reason.
        /// </summary>
        internal OverlayWindow overlayWindow;

        public SessionWindow(MenuCoordinator menuCoordinator, WindowsMouseEventHandler mouseEventHandler, IWindowsKeyboardSyncHandler keyboardHandler,
            TopologyChangedHandler topologyChangedHandler, FocusEvent focusEvent, IWpfWindowManager windowManager)
        {
            InitializeComponent();
            _menuCoordinator = menuCoordinator;
            _windowManager = windowManager;
            UpdateWindow(mouseEventHandler, keyboardHandler, topologyChangedHandler, focusEvent);
        }

        /// <summary>
        /// Can be called again to point later input and focus events at new handlers without
        /// rebuilding the window.
        /// </summary>
        public void UpdateWindow(WindowsMouseEventHandler mouseEventHandler, IWindowsKeyboardSyncHandler keyboardHandler,
            TopologyChangedHandler topologyChangedHandler, FocusEvent focusEvent)
        {
            _mouseEventHandler = mouseEventHandler;
            _keyboardHandler = keyboardHandler;
            _focusEvent = focusEvent;
        }

        /// <summary>
        /// Full screen covers the screen (given in pixels) with no frame, the menu in the overlay.
        /// </summary>
        public void SetPosition(WindowPosition windowPosition)
        {
            var isFullScreen = windowPosition.IsFullScreen;
            WindowStyle = isFullScreen ? WindowStyle.None : WindowStyle.SingleBorderWindow;
            ResizeMode = isFullScreen ? ResizeMode.NoResize : ResizeMode.CanResize;
            SessionMenuPanel.Visibility = isFullScreen ? Visibility.Collapsed : Visibility.Visible;
            if (!isFullScreen)
            {
                // In windowed mode the menu shows in SessionMenuPanel, so the overlay leaves full
                // screen and is hidden.
                overlayWindow.ExitFullScreen();
                overlayWindow.Hide();
                return;
            }

            // The position arrives in pixels, and the converter turns it into the bounds used to
            // place this window.
            var bounds = new ScreenBoundsConverter(this).ConvertBounds(windowPosition.Position);
            Left = overlayWindow.Left = bounds.Left;
            Top = overlayWindow.Top = bounds.Top;
            Width = overlayWindow.Width = bounds.Width;
            Height = bounds.Height;
            // The overlay shares the window's left, top and width, but is only a 32-unit strip
            // along the top edge.
            overlayWindow.Height = 32;
            overlayWindow.Show();
            // Shown first, so EnterFullScreen acts on a visible window.
            overlayWindow.EnterFullScreen();
        }

        // A null cursor hides the pointer.
        public void UpdateCursor(System.Windows.Forms.Cursor cursor) =>
            SessionImage.Cursor = cursor == null ? Cursors.None : CursorInteropHelper.Create(new SafeFileHandle(cursor.Handle, false));

        /// <summary>
        /// The huge rectangle is clipped to the bitmap in MarkDirty. With a 1920×1080 bitmap the
        /// whole 0,0,1920,1080 area is marked dirty.
        /// </summary>
        public void Redraw() => MarkDirty(new Rectangle(0, 0, int.MaxValue, int.MaxValue));

        public void UpdateWindowViewSize(Rectangle screenArea) => _screenArea = screenArea;

        public void SetAgentPerceivedWindowDimension(Rectangle screenArea) => _agentPerceivedRect = screenArea;

        public void ResetImageSource()
        {
            // A zero or negative size keeps the current bitmap and its buffer.
            if (_screenArea.Width > 0 && _screenArea.Height > 0)
            {
                // The new bitmap replaces the old one, so a buffer pointer taken earlier from
                // GetImageBuffer belongs to the replaced bitmap.
                SessionImage.Source = _bitmap = new WriteableBitmap(_screenArea.Width, _screenArea.Height, 96, 96, PixelFormats.Bgr32, null);
            }
        }

        // The protocol writes its pixels here (32-bit, rows of width x 4 bytes).
        public IntPtr GetImageBuffer() => _bitmap?.BackBuffer ?? IntPtr.Zero;

        /// <summary>
        /// Queued on the dispatcher without waiting, because a WriteableBitmap may only be touched
        /// on its own thread and the caller need not block.
        /// </summary>
        public void RefreshScreen(Rectangle dirtyRectangle) => Dispatcher.BeginInvoke(new Action(() => MarkDirty(dirtyRectangle)));

        public void ShowReconnecting(bool isReconnecting)
        {
            ReconnectingText.Text = LocalizedStrings.SIGN_IN_RECONNECTING;
            ReconnectingText.Visibility = isReconnecting ? Visibility.Visible : Visibility.Collapsed;
        }

        void ISessionWindow.Close()
        {
            // Set before Close, so OnClosing lets this close through.
            _isClosedBySession = true;
            Close();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // WPF does not allow Close while a window is closing. The user's close is therefore
            // cancelled and the window manager's call is queued, so its Close on this window runs
            // after this handler returns.
            if (!_isClosedBySession)
            {
                e.Cancel = true;
                Dispatcher.BeginInvoke(new Action(() => _windowManager.CloseInSession(DisconnectReason.ConnectionClosed, "Session window closed")));
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Pairs with the RegisterWindow call in OnLoaded.
            _menuCoordinator.UnregisterWindow(this);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Shown in full screen only; clicks pass through where it is transparent.
            overlayWindow = new OverlayWindow
            {
                Owner = this, WindowStyle = WindowStyle.None, AllowsTransparency = true, Background = Brushes.Transparent,
                ShowInTaskbar = false, ShowActivated = false
            };
            _menuCoordinator.RegisterWindow(this, true);
        }

        /// <summary>
        /// Session focus follows window activation.
        /// </summary>
        private void OnActivated(object sender, EventArgs e) => _focusEvent.SetSessionFocused(true);

        private void OnDeactivated(object sender, EventArgs e) => _focusEvent.SetSessionFocused(false);

        private void OnKey(object sender, KeyEventArgs e)
        {
            _keyboardHandler.KeyChanged(e);
            // Marking the key handled keeps WPF from also acting on it, such as moving focus on
            // Tab.
            e.Handled = true;
        }

        /// <summary>
        /// Passes the pointer's height in the window, so the overlay can react when the pointer is
        /// near the top.
        /// </summary>
        private void OnWindowMouseMove(object sender, MouseEventArgs e) => overlayWindow?.MouseMovedInGrid(e.GetPosition(this).Y);

        private void OnImageMouseMove(object sender, MouseEventArgs e)
        {
            var (x, y) = ToDisplay(e);
            _mouseEventHandler.MouseMoved(x, y, _agentPerceivedRect);
        }

        private void OnImageMouseButton(object sender, MouseButtonEventArgs e)
        {
            // XButton1 and XButton2 are reported as NoChange.
            var button = e.ChangedButton == MouseButton.Left ? MouseAdapter.MouseButtonChanged.Left
                : e.ChangedButton == MouseButton.Middle ? MouseAdapter.MouseButtonChanged.Middle
                : e.ChangedButton == MouseButton.Right ? MouseAdapter.MouseButtonChanged.Right
                : MouseAdapter.MouseButtonChanged.NoChange;
            var (x, y) = ToDisplay(e);
            _mouseEventHandler.ButtonChanged(button, e.ButtonState == MouseButtonState.Pressed, x, y, _agentPerceivedRect);

            // Held buttons keep the pointer, so that their release is seen outside the image too.
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                SessionImage.CaptureMouse();
            }
            else if (e.LeftButton == MouseButtonState.Released && e.MiddleButton == MouseButtonState.Released && e.RightButton == MouseButtonState.Released)
            {
                SessionImage.ReleaseMouseCapture();
            }

            e.Handled = true;
        }

        private void OnImageMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var (x, y) = ToDisplay(e);
            _mouseEventHandler.WheelMoved(e.Delta, x, y, _agentPerceivedRect);
            e.Handled = true;
        }

        /// <summary>
        /// Scales the position in the image control to a bitmap pixel. If the image is shown 960
        /// units wide for a 1920-pixel bitmap, x 480 becomes pixel 960. Without a bitmap, both
        /// coordinates are 0.
        /// </summary>
        private (int X, int Y) ToDisplay(MouseEventArgs e)
        {
            var position = e.GetPosition(SessionImage);
            return (ViewScale.ToPixel(position.X, SessionImage.ActualWidth, _bitmap?.PixelWidth ?? 0),
                ViewScale.ToPixel(position.Y, SessionImage.ActualHeight, _bitmap?.PixelHeight ?? 0));
        }

        private void MarkDirty(Rectangle area)
        {
            // Read once, so a bitmap replaced during the call is not mixed with the old one.
            var bitmap = _bitmap;
            // With no bitmap the clip rectangle is empty, so the area becomes empty and Lock is
            // never reached. A 100×50 area at x 1900 on a 1920-wide bitmap is cut to 20×50.
            area.Intersect(new Rectangle(0, 0, bitmap?.PixelWidth ?? 0, bitmap?.PixelHeight ?? 0));
            if (!area.IsEmpty)
            {
                bitmap.Lock();
                bitmap.AddDirtyRect(new Int32Rect(area.X, area.Y, area.Width, area.Height));
                bitmap.Unlock();
            }
        }
    }
}
