/*
 * Yields one registration for service setup, mapping IApplicationService to ApplicationService.
 */
using Calsavex.AppFactory;

namespace GarreZa.ApplicationData;

public class _Registrations : IRegistation
{
    public IEnumerable<ServiceRegistration> GetServiceRegistrations(ServiceRegistrationArgs args)
    {
        yield return ServiceRegistration.Create(typeof(IApplicationService), typeof(ApplicationService));
    }
}
