/*
 * Picked up by AssemblyHelper through its leading underscore and IRegistation; maps
 * IConfigurationService to ConfigurationService, which AppServices then registers as a singleton.
 */
using Calsavex.AppFactory.Services;

namespace Calsavex.AppFactory.Services
{
  public class _Registrations : IRegistation
  {
    public IEnumerable<ServiceRegistration> GetServiceRegistrations(ServiceRegistrationArgs args)
    {
      return new List<ServiceRegistration>()
      {
        ServiceRegistration.Create(typeof(IConfigurationService), typeof(ConfigurationService)),
      };
    }
  }
}
