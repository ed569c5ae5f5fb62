/*
 * Shows a full-screen menu when the pointer rests near the top edge while full-screen mode is on.
 * Mouse moves are turned into a y position, and MouseMovedInGrid starts an 800 ms timer while y is
 * in the top 4 units, stops it further down, and collapses the menu unless the pointer is over it.
 * Each timer tick shows the menu only if full-screen mode is still set. EnterFullScreen and
 * ExitFullScreen switch that shared flag, and closing the window disposes it.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;

namespace WorkSpacesClient.Windows.InSession
{
    public partial class OverlayWindow : Window, IDisposable
    {
        private bool _isDisposed;
        private readonly DispatcherTimer _menuTimer = new DispatcherTimer();
        private const int MenuShowIntervalMs = 800;
        private const double MenuActivationThreshold = 4;

        private bool _isInFullScreenMode;

        public OverlayWindow()
        {
            InitializeComponent();

            // initialize the menu timer so we don't stress out about null pointers later.
            _menuTimer.Interval = TimeSpan.FromMilliseconds(MenuShowIntervalMs);
            _menuTimer.Tick += OnMenuTimer;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            Dispose();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Clearing the local SizeToContent value after load keeps the size taken from the
            // content at first layout, while later size changes no longer follow the content.
            ClearValue(SizeToContentProperty);
        }

        private void ShowFullScreenMenu()
        {
            // don't display the menu if we're not supposed to be full screen.
            if (_isInFullScreenMode)
            {
                FullScreenMenu.Visibility = Visibility.Visible;
            }
            else
            {
                FullScreenMenu.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// A DispatcherTimer keeps ticking until stopped, so the menu is set visible again every
        /// 800 ms while the timer runs.
        /// </summary>
        private void OnMenuTimer(object sender, EventArgs e)
        {
            ShowFullScreenMenu();
        }

        private void MouseMoved(object sender, MouseEventArgs e)
        {
            // The position is taken relative to the element that raised the event when it is an
            // input element, otherwise relative to the window.
            var srcElement = sender is IInputElement ? sender as IInputElement : this;
            var p = e.GetPosition(srcElement);
            MouseMovedInGrid(p.Y);
        }

        private void StopTimer()
        {
            // don't burn unnecessary cycles with a bogus timer. Bad Timer!!
            if (_menuTimer.IsEnabled)
            {
                _menuTimer.Stop();
            }
        }

        internal void EnterFullScreen()
        {
            _isInFullScreenMode = true;
        }

        internal void ExitFullScreen()
        {
            _isInFullScreenMode = false;
            // The timer is stopped first so a pending tick cannot show the menu after it is
            // hidden.
            StopTimer();
            FullScreenMenu.Visibility = Visibility.Collapsed;
        }

        internal void MouseMovedInGrid(double y)
        {
            // hide or show the full screen menu.
            if (_isInFullScreenMode)
            {
                // With a threshold of 4, y = 2 starts the timer and y = 4 stops it; a negative y
                // neither starts nor stops it.
                if (y >= 0 && y < MenuActivationThreshold)
                {
                    _menuTimer.Start();
                }

                if (y >= MenuActivationThreshold)
                {
                    StopTimer();
                }

                // Any move off the menu hides it, so it stays up only while the pointer is on it
                // or until the next tick shows it again.
                if (!FullScreenMenu.IsMouseOver)
                {
                    FullScreenMenu.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                StopTimer();
                if (FullScreenMenu.Visibility != Visibility.Collapsed)
                {
                    FullScreenMenu.Visibility = Visibility.Collapsed;
                }
            }
        }

        public void Dispose()
        {
            // The guard makes repeated calls harmless, such as Closed calling Dispose after an
            // explicit call.
            if (_isDisposed)
            {
                return;
            }
            _isDisposed = true;

            // don't burn unnecessary cycles with a bogus timer. Bad Timer!!
            if (_menuTimer.IsEnabled)
            {
                _menuTimer.Stop();
            }
            // Removing the handler drops the timer's reference back to this window.
            _menuTimer.Tick -= OnMenuTimer;
        }
    }
}
