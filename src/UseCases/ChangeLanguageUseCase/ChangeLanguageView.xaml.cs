/*
 * WPF user control whose code-behind does nothing beyond loading its XAML-defined content.
 */
using System.Windows.Controls;

namespace WorkSpacesClient.Windows.UseCases.ChangeLanguageUseCase
{
    public partial class ChangeLanguageView : UserControl
    {
        public ChangeLanguageView()
        {
            InitializeComponent();
        }
    }
}
