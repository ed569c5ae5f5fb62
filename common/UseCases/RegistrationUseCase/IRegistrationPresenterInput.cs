using System.Threading.Tasks;
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.RegistrationUseCase
{
    public interface IRegistrationPresenterInput : IPresenterInputBase
    {
        /// <summary>
        /// Sends the saved registrations to the output again.
        /// </summary>
        void PopulateRegistrationCodeList();

        /// <summary>
        /// Looks the code up; a known code is saved and the use case moves on to sign-in, any
        /// other outcome is shown as an error.
        /// </summary>
        Task SubmitRegistration(string regCode);
    }
}
