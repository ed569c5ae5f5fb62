// Stand-in for the registration service, which is outside the program: answers a registration
// code from Data/registrations.json (region, directory, sign-in methods, branding); any other code
// is unknown.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.UseCases.CommonGateways;

namespace ServiceStandIn
{
    public class RegistrationService : IRegistrationGateway
    {
        public Task<Registration> GetRegistrationAsync(string registrationCode)
        {
            // Read afresh for every call, so a caller never shares or changes another's answer.
            var registration = StandInData.Load<List<Registration>>("registrations")
                .FirstOrDefault(r => string.Equals(r.Code, registrationCode?.Trim(), StringComparison.OrdinalIgnoreCase));
            return Task.FromResult(registration);
        }
    }
}
