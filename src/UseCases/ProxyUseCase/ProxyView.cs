using System.Windows;

namespace WorkSpacesClient.Windows.UseCases.ProxyUseCase
{
    /// <summary>
    /// A constructor that loads the XAML, and Close, which closes the dialog window that hosts
    /// this view.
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
