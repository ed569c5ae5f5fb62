using System.Windows.Controls;

namespace WorkSpacesClient.Windows.UseCases.Authenticate.Reauthenticate
{
    /// <summary>
    ///     Interaction logic for ReauthenticateView.xaml
    /// </summary>
    public partial class ReauthenticateView : UserControl
    {
        #region Constructor

        /// <summary>
        ///     Reauthenticate constructor.
        /// </summary>
        public ReauthenticateView()
        {
            // Loads the XAML layout: a 15-unit title bar row above the transition page, which sits
            // in the middle column.
            InitializeComponent();
        }

        #endregion
    }
}
