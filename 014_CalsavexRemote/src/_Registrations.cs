using Calsavex.AppFactory;
using Calsavex.Shared.Reflection;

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
