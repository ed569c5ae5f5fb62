using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.RegistrationUseCase.RegistrationManagementUseCase
{
    public interface IRegistrationManagementPersenterInput : IPresenterInputBase
    {
        /// <summary>
        /// Gives the saved code a description; an empty one shows the code itself again.
        /// </summary>
        void RenameRegistration(string registrationCode, string description);

        void DeleteRegistration(string registrationCode);
    }
}
