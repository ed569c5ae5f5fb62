/*
 * Exposes the hosting WPF window to the auth delegation flow, reading its position and z-layer
 * state and showing or hiding it. Each public method runs its work through a synchronous
 * Dispatcher.Invoke, so it can be called off the UI thread and returns only after the UI work
 * finishes. All of them use the parent window captured on Loaded, so they depend on the control
 * having loaded first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Windows.Utils;

namespace WorkSpacesClient.Windows.UseCases.Authenticate.AuthDelegation
{
    public partial class AuthDelegationView : UserControl, IAuthDelegationView
    {
        private Window _parentWindow;
        /// <summary>
        /// Null when DataContext is not an AuthDelegationViewModel.
        /// </summary>
        public AuthDelegationViewModel ViewModel => DataContext as AuthDelegationViewModel;

        public AuthDelegationView()
        {
            InitializeComponent();
            Loaded += AuthDelegationView_Loaded;
        }

        private void AuthDelegationView_Loaded(object sender, RoutedEventArgs e)
        {
            // Window.GetWindow finds the window hosting this control, and the result is cached for
            // the dispatcher calls below.
            _parentWindow = Window.GetWindow(this);
        }

        private void AuthDelegationView_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Triggered from the XAML DataContextChanged hook; a new DataContext that is not an
            // AuthDelegationViewModel is not handed this view.
            ViewModel?.SetView(this);
        }
        
        public Common.Entity.Point GetWindowPostion()
        {
            return Application.Current.Dispatcher.Invoke(() =>
            {
                return new Common.Entity.Point(_parentWindow.Left, _parentWindow.Top);
            });
        }

        public WorkSpacesClient.Common.Entity.WindowZLayerState GetWindowState()
        {
            return Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    Log.Verbose($"Main window WindowState: {_parentWindow.WindowState}");

                    // The checks run in order. Minimized wins first; then an inactive or
                    // non-visible window is Bottom; then the result is Top only when the
                    // application itself is activated. Anything else, or an exception, falls
                    // through to Bottom.
                    if (_parentWindow.WindowState == System.Windows.WindowState.Minimized)
                    {
                        return Common.Entity.WindowZLayerState.Minimized;
                    }

                    if (!_parentWindow.IsActive || _parentWindow.Visibility != Visibility.Visible)
                    {
                        return Common.Entity.WindowZLayerState.Bottom;
                    }

                    if (ApplicationHelper.IsApplicationActivated())
                    {
                        return Common.Entity.WindowZLayerState.Top;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("Error occurred while getting window state", ex.Message);
                }

                return Common.Entity.WindowZLayerState.Bottom;
            });
        }

        public void HideUi()
        {
            Application.Current.Dispatcher.Invoke(() => { return _parentWindow.Visibility = Visibility.Hidden; });
        }

        public void ShowUi(Common.Entity.Point position, Common.Entity.WindowZLayerState state)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                _parentWindow.Left = position.X;
                _parentWindow.Top = position.Y;
                // Minimized sets the window minimized, Bottom clears ShowActivated so Show does
                // not activate the window, and any other state makes it visible. Show runs in
                // every case after the position is applied.
                if (state == Common.Entity.WindowZLayerState.Minimized)
                {
                    _parentWindow.WindowState = System.Windows.WindowState.Minimized;
                }
                else if (state == Common.Entity.WindowZLayerState.Bottom)
                {
                    _parentWindow.ShowActivated = false;
                }
                else
                {
                    _parentWindow.Visibility = Visibility.Visible;
                }

                _parentWindow.Show();
            });
        }
    }
}
