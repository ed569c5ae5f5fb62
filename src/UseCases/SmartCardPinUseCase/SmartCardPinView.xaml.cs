/*
 * Hosts the smart card PIN box and passes each PIN change to the SmartCardPinViewModel set as
 * DataContext.
 */
using System.Windows;
using System.Windows.Controls;

namespace WorkSpacesClient.Windows.UseCases.SmartCardPinUseCase
{
    /// <summary>
    ///     Interaction logic for SmartCardPinView.xaml
    /// </summary>
    public partial class SmartCardPinView : UserControl
    {
        public SmartCardPinView()
        {
            InitializeComponent();
        }

        public SmartCardPinViewModel ViewModel => DataContext as SmartCardPinViewModel;

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // PasswordBox has no bindable password, so this handler pushes it to the view model;
            // DataContext must already be a SmartCardPinViewModel, or ViewModel is null here.
            ViewModel.SecurePassword = PinTextBox.SecurePassword;
        }
    }
}
