/*
 * Code-behind for a WPF user control with no logic beyond its constructor, which builds the
 * element tree declared in the matching XAML markup.
 */
using CefSharp.Wpf;
using System.Windows;
using System.Windows.Controls;

namespace WorkSpacesClient.Windows.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase
{

    /// <summary>
    /// Interaction logic for SwitchRunningModeTransitionView.xaml
    /// </summary>
    public partial class SwitchRunningModeTransitionView : UserControl
    {
        public SwitchRunningModeTransitionView()
        {
            InitializeComponent();
        }
    }
}
