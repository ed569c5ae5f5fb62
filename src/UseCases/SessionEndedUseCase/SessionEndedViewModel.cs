/*
 * Pushes one session-ended snapshot onto the shared workspace-status view, choosing the icon,
 * text, links and buttons from flags on the data object.
 */
using System.Windows;
using WorkSpacesClient.Common.UseCases.SessionEndedUseCase;
using WorkSpacesClient.Windows.UseCases.BaseWorkspaceStatusUseCase;

namespace WorkSpacesClient.Windows.UseCases.SessionEndedUseCase
{
    public class SessionEndedViewModel : BaseWorkspaceStatusViewModel<ISessionEndedPresenterInput>, ISessionEndedPresenterOutput
    {
        public void SetData(SessionEndedDto dto)
        {
            SetTitle(dto.Title);

            // The spinner and the disconnected icon never both appear; each is passed to the base
            // setter with its own flag value.
            if (dto.ShouldShowSpinner)
            {
                SetStatusIcon(SPINNER_ICON_NAME, true);
            }
            else
            {
                SetStatusIcon(DISCONNECTED_ICON_NAME, false);
            }

            // A null message is shown as an empty string instead of being passed through.
            SetMessage(dto.LocalizedMessage ?? string.Empty);
            SetUsername(dto.UserName);
            SetRegistrationCode(dto.CustomDescription);

            // Hidden keeps the space the links take up in the layout, while the reconnect and
            // cancel buttons below use Collapsed and give their space up.
            if (!dto.ShouldShowLinks)
            {
                ChangeRegistrationVisibility = Visibility.Hidden;
                BackToLoginVisibility = Visibility.Hidden;
            }
            else
            {
                SetChangeRegistrationLink();
                SetLoginLink();            
            }

            if (!dto.ShouldHideReconnectButton)
            {
                SetReconnectButton();
            }
            else
            {
                ReconnectVisibility = Visibility.Collapsed;
                CancelVisibility = Visibility.Collapsed;
            }
        }
    }
}
