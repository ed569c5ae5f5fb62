using System.Windows.Controls;

namespace WorkSpacesClient.Windows.UseCases.Authenticate.Reconnect
{
    /// <summary>
    ///     Interaction logic for ReconnectView.xaml
    /// </summary>
    public partial class ReconnectView : UserControl
    {
        #region Constructor

        /// <summary>
        ///     Reconnect constructor.
        /// </summary>
        public ReconnectView()
        {
            // Builds the XAML tree, including the title bar and the transition page, so named
            // elements exist only after this call returns.
            InitializeComponent();
        }

        #endregion
    }
}
