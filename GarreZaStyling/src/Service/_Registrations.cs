/*
 * Yields a single registration that maps IStudioStyleService to StudioStyleService.
 */
using Calsavex.AppFactory;

namespace GarreZaStyling.Service;

public class _Registrations : IRegistation
{
    public IEnumerable<ServiceRegistration> GetServiceRegistrations(ServiceRegistrationArgs args)
    {
        yield return ServiceRegistration.Create(typeof(IStudioStyleService), typeof(StudioStyleService));
    }
}
