/*
 * View contract to read the window's position and z-layer state, show the window at them or hide
 * it.
 */
using WorkSpacesClient.Common.Entity;

namespace WorkSpacesClient.Windows.UseCases.Authenticate.AuthDelegation
{
	public interface IAuthDelegationView
	{
		Point GetWindowPostion();
		WindowZLayerState GetWindowState();
		void ShowUi(Point position, WindowZLayerState state);
		void HideUi();
	}
}
