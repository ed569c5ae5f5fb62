/*
 * Contract for the main window: register it with a menu coordinator and swap the user control it
 * shows.
 */
using WorkSpacesClient.Windows.UseCases.MenuUseCase;

namespace WorkSpacesClient.Windows
{
    using System.Windows.Controls;

    public interface IMainWindow
    {
        void RegisterWindow(MenuCoordinator menuCoordinator);
        void SetContent(UserControl userControl);
    }
}
