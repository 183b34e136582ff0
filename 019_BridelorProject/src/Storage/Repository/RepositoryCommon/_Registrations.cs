using Calsavex.AppFactory;

namespace Bridelor.Project.Storage.Repository.RepositoryCommon;

public class _Registrations: IRegistation
{
    /// <summary>
    /// Maps IJsonFileStorageHandler to JsonFileStorageHandler so the JSON handler can be resolved
    /// through the service container.
    /// </summary>
    public IEnumerable<ServiceRegistration> GetServiceRegistrations(ServiceRegistrationArgs args)
    {
        return new List<ServiceRegistration>
        {
            ServiceRegistration.Create(typeof(IJsonFileStorageHandler), typeof(JsonFileStorageHandler))
        };
    }
}
