/*
 * WPF user control whose constructor only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace WorkSpacesClient.Windows.UseCases.StreamingSetttingsUseCase
{
    public partial class StreamingSettingsView : UserControl
    {
        public StreamingSettingsView() : base()
        {
            // Without this, the XAML elements are never created.
            this.InitializeComponent();
        }
    }
}
