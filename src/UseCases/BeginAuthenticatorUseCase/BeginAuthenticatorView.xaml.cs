/*
 * WPF user control; construction just builds its visual tree from the matching XAML.
 */
using System.Windows.Controls;

namespace WorkSpacesClient.Windows.UseCases.BeginAuthenticatorUseCase
{
    public partial class BeginAuthenticatorView : UserControl
    {
        public BeginAuthenticatorView()
        {
            InitializeComponent();
        }
    }
}
