using System.Windows;

namespace WorkSpacesClient.Windows.UseCases.ProxyUseCase
{
    /// <summary>
    /// The parts the code-behind lacks: a constructor that loads the XAML, and the Close it calls,
    /// which closes the dialog window that hosts this view.
    /// </summary>
    public partial class ProxyView
    {
        public ProxyView()
        {
            InitializeComponent();
        }

        public void Close() => Window.GetWindow(this)?.Close();
    }
}
