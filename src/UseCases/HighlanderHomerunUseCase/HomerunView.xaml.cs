using System.Windows.Controls;

namespace WorkSpacesClient.Windows.UseCases.HighlanderHomerunUseCase
{
    /// <summary>
    /// The connection-test form; every field binds to HomerunViewModel.
    /// </summary>
    public partial class HomerunView : UserControl
    {
        public HomerunView()
        {
            InitializeComponent();
        }
    }
}
