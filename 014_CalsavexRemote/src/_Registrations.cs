/*
 * Tells the application factory to provide RemoteControlServer whenever IRemoteControlServer is
 * requested.
 */
using Calsavex.AppFactory;

namespace Calsavex.Remote;

internal class _Registrations : IRegistation
{
    public IEnumerable<ServiceRegistration> GetServiceRegistrations(ServiceRegistrationArgs args)
    {
        var result = new List<ServiceRegistration>
        {
            ServiceRegistration.Create(typeof(IRemoteControlServer), typeof(RemoteControlServer))
        };
        return result;
    }
}
