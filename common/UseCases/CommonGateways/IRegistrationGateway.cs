using System.Threading.Tasks;
using WorkSpacesClient.Common.Entity;

namespace WorkSpacesClient.Common.UseCases.CommonGateways
{
    /// <summary>
    /// The registration service: what a registration code stands for.
    /// </summary>
    public interface IRegistrationGateway
    {
        /// <summary>
        /// The registration of the code, or null when the service knows no such code. Throws when
        /// the service cannot be reached.
        /// </summary>
        Task<Registration> GetRegistrationAsync(string registrationCode);
    }
}
