/*
 * Registers AppSettingsService as the implementation of IAppSettingsService; this is how calls
 * such as AppServices.GetService<IAppSettingsService>() in BridelorDb are resolved.
 */
using System.Collections.Generic;
using Calsavex.AppFactory;

namespace GarreZa.Settings.Service
{
    public class _Registrations : IRegistation
    {
        public IEnumerable<ServiceRegistration> GetServiceRegistrations(ServiceRegistrationArgs args)
        {
            return new List<ServiceRegistration>
            {
                ServiceRegistration.Create(typeof(IAppSettingsService), typeof(AppSettingsService))
            };
        }
    }
}
