/*
 * Maps ISystemLayerStorageService to SystemLayerStorageService as the one service registration
 * this class yields.
 */
using Calsavex.AppFactory;

namespace GarreZa.Features.SystemLayer.View;

public class _Registrations : IRegistation
{
    public IEnumerable<ServiceRegistration> GetServiceRegistrations(ServiceRegistrationArgs args)
    {
        yield return ServiceRegistration.Create(typeof(ISystemLayerStorageService), typeof(SystemLayerStorageService));
    }
}
