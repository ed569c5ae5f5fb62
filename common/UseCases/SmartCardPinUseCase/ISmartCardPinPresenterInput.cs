using System.Security;
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SmartCardPinUseCase
{
    public interface ISmartCardPinPresenterInput : IPresenterInputBase
    {
        /// <summary>
        /// The PIN as typed; null when nothing was typed.
        /// </summary>
        void EnteredPin(SecureString pin);

        void NavigateToRegisterUseCase();
    }
}
