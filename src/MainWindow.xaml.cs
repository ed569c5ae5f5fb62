using System.Windows;
using System.Windows.Controls;
using WorkSpacesClient.Windows.UseCases.MenuUseCase;

namespace WorkSpacesClient.Windows
{
    /// <summary>
    /// The application's window: the menu on top, the current page below it.
    /// </summary>
    public partial class MainWindow : Window, IMainWindow
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        public void RegisterWindow(MenuCoordinator menuCoordinator)
        {
            // The start-up wiring renders the menu itself right after this.
            menuCoordinator.RegisterWindow(this, false);
            Closed += (sender, args) => menuCoordinator.UnregisterWindow(this);
        }

        public void SetContent(UserControl userControl)
        {
            PageHost.Content = userControl;
        }
    }
}
