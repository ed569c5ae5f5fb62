using System.Windows;
using System.Windows.Controls;

namespace WorkSpacesClient.Windows.Views.Usercontrols
{
    /// <summary>
    /// A plain bar with minimize and close buttons acting on ParentWindow (or, when none is bound,
    /// on the window that holds the bar).
    /// </summary>
    public partial class TitleBar : UserControl
    {
        public static readonly DependencyProperty ParentWindowProperty =
            DependencyProperty.Register(nameof(ParentWindow), typeof(Window), typeof(TitleBar));

        public TitleBar()
        {
            InitializeComponent();
        }

        public Window ParentWindow
        {
            get => (Window)GetValue(ParentWindowProperty);
            set => SetValue(ParentWindowProperty, value);
        }

        private Window TargetWindow => ParentWindow ?? Window.GetWindow(this);

        private void OnMinimizeClicked(object sender, RoutedEventArgs e)
        {
            if (TargetWindow != null)
            {
                TargetWindow.WindowState = WindowState.Minimized;
            }
        }

        private void OnCloseClicked(object sender, RoutedEventArgs e)
        {
            TargetWindow?.Close();
        }
    }
}
