using System.Collections.Generic;
using Calsavex.AppFactory;

namespace GarreZa.RemoteControl
{
    /// <summary>
    /// Registers the studio's remote service, through which the shell registers its remote commands.
    /// </summary>
    public class _Registrations : IRegistation
    {
        public IEnumerable<ServiceRegistration> GetServiceRegistrations(ServiceRegistrationArgs args)
        {
            return new List<ServiceRegistration>
            {
                ServiceRegistration.Create(typeof(IRemoteService), typeof(RemoteService))
            };
        }
    }
}
