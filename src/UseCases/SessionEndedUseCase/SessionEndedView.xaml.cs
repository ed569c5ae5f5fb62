using System.Windows.Controls;

namespace WorkSpacesClient.Windows.UseCases.SessionEndedUseCase
{
    /// <summary>
    ///     Interaction logic for SessionEndedView.xaml
    /// </summary>
    public partial class SessionEndedView : UserControl
    {
        /// <summary>
        /// Loads the layout from SessionEndedView.xaml; keep this call first.
        /// </summary>
        public SessionEndedView()
        {
            InitializeComponent();
        }
    }
}
