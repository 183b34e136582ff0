/*
 * Supplies the service registrations for this storage area as a new list on each call, with a
 * single entry mapping IJsonFileStorageHandler to JsonFileStorageHandler.
 */
using Calsavex.AppFactory;
using Calsavex.Shared.Storage.FileStorage;

namespace Calsavex.Shared.Storage
{
    #nullable enable
    public class _Registrations: IRegistation
    {
        public IEnumerable<ServiceRegistration> GetServiceRegistrations(ServiceRegistrationArgs args)
        {
            return new List<ServiceRegistration>()
            {
                ServiceRegistration.Create(typeof(IJsonFileStorageHandler), typeof(JsonFileStorageHandler))
            };
        }
    }
}
