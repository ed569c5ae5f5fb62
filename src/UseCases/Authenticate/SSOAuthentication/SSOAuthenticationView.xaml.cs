/*
 * Serves as the WPF sign-in control for single sign-on. It swallows a set of browser-style
 * keyboard shortcuts, passes itself to its view model when its data context changes, and can
 * restore and activate its hosting window. The view model sees it through the nested interface,
 * which pairs bringing to front with a disposal that does nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Metrics;

namespace WorkSpacesClient.Windows.UseCases.Authenticate.SSOAuthentication
{
    /// <summary>
    /// Interaction logic for SSOAuthenticationView.xaml
    /// </summary>
    public partial class SSOAuthenticationView : UserControl, SSOAuthenticationView.ISSOAuthenticationView
    {
        public SSOAuthenticationView()
        {
            InitializeComponent();
        }

        #region Browser shortcut block
        /// <summary>
        /// Setting Handled stops routing of F5 and of Ctrl with L, P, plus or minus, on either the
        /// main keys or the keypad. Ctrl+P is swallowed, but P alone passes through.
        /// </summary>
        private void SSOViewerPreviewKeyDownHandler(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F5 || (CtrlKeyPressed(e)
                                    && (e.Key == Key.L
                                        || e.Key == Key.P
                                        || e.Key == Key.Add
                                        || e.Key == Key.OemPlus
                                        || e.Key == Key.Subtract
                                        || e.Key == Key.OemMinus)))
           {
                e.Handled = true;
           }
        }

        /// <summary>
        /// Either Ctrl key counts, and other modifiers are ignored, so Ctrl+Shift+L is blocked as
        /// well.
        /// </summary>
        private bool CtrlKeyPressed(KeyEventArgs e)
        {
            return e.KeyboardDevice.IsKeyDown(Key.LeftCtrl) || e.KeyboardDevice.IsKeyDown(Key.RightCtrl);
        }
        #endregion

        public SSOAuthenticationViewModel ViewModel => DataContext as SSOAuthenticationViewModel;

        private void SSOAuthenticationView_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // ViewModel is null when the new DataContext is not an SSOAuthenticationViewModel,
            // including when it is cleared, and nothing is handed on then.
            ViewModel?.SetView(this);
        }

        void IDisposable.Dispose()
        {
        }

        public interface ISSOAuthenticationView : IDisposable
        {
            void BringToFront();
        }

        public void BringToFront()
        {
            try
            {
                // GetWindow returns null when the control is not hosted in a window, and the
                // resulting exception is caught below. Setting Normal un-minimizes the window
                // before Activate is called.
                Window.GetWindow(this).WindowState = WindowState.Normal;
                Window.GetWindow(this).Activate();
            }
            catch (Exception ex)
            {
                Metric.Emit(Operation.USERPORTAL_LAUNCH, MetricResult.FAIL);
                Log.Error($"Failed to bring SSO auth view to front. {ex}");
            }
        }
    }
}
