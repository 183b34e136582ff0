/*
 * Yields a single registration that maps IApplicationSettingsService to ApplicationSettingsService
 * when the app factory collects registrations.
 */
using Calsavex.AppFactory;

namespace GarreZa.Features.ApplicationSettings.Model;

public class _Registrations : IRegistation
{
    public IEnumerable<ServiceRegistration> GetServiceRegistrations(ServiceRegistrationArgs args)
    {
        yield return ServiceRegistration.Create(typeof(IApplicationSettingsService), typeof(ApplicationSettingsService));
    }
}
