using System;
using System.Windows;
using System.Windows.Controls;

namespace WorkSpacesClient.Windows.UseCases.AboutWorkspacesUseCase
{
    /// <summary>
    /// Hosts the credits viewer, which its view model loads; the viewer goes with the dialog.
    /// </summary>
    public partial class AboutWorkspacesView : UserControl, IDisposable
    {
        public AboutWorkspacesView()
        {
            InitializeComponent();
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            (DataContext as AboutWorkspacesViewModel)?.SetCreditViewer(Credits);
        }

        public void Dispose()
        {
            Credits.Dispose();
        }
    }
}
