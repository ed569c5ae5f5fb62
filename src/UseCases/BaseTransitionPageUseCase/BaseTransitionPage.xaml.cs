/*
 * WPF user control whose code-behind only loads its paired XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace WorkSpacesClient.Windows.UseCases.BaseTransitionPageUseCase
{
    public partial class BaseTransitionPage : UserControl
    {
        public BaseTransitionPage()
        {
            InitializeComponent();
        }
    }
}
