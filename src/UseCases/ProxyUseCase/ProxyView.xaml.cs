/*
 * Code-behind for the proxy view; its cancel handler closes the window.
 */
using System;
using WorkSpacesClient.Windows.UseCases.ProxyUseCase;

namespace WorkSpacesClient.Windows.UseCases.ProxyUseCase
{
	public partial class ProxyView
	{

		public void OnCancel(object sender, EventArgs e)
        {
            Close();
        }

	}
}
