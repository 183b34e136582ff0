/*
 * Registers OutputService as the implementation that callers resolving IOutputService receive.
 */
using Calsavex.AppFactory;

namespace GarreZa.Features.Output.Service
{
    public class _Registrations : IRegistation
    {
        public IEnumerable<ServiceRegistration> GetServiceRegistrations(ServiceRegistrationArgs args)
        {
            yield return ServiceRegistration.Create(typeof(IOutputService), typeof(OutputService));
        }
    }
}
