/*
 * Code-behind of the registration management dialog; the constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace WorkSpacesClient.Windows.UseCases.RegistrationManagementUseCase
{
    public partial class RegistrationManagementView : UserControl
    {
        public RegistrationManagementView()
        {
            InitializeComponent();
        }
    }
}
