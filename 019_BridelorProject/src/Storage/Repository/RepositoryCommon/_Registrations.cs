using Calsavex.AppFactory;

namespace Bridelor.Project.Storage.Repository.RepositoryCommon;

public class _Registrations: IRegistation
{
    /// <summary>
    /// Maps IJsonFileStorageHandler to JsonFileStorageHandler and IProjectRepositoryService to
    /// ProjectRepositoryService, so both can be resolved through the service container. The studio
    /// registers the project model services (Model.Service) itself.
    /// </summary>
    public IEnumerable<ServiceRegistration> GetServiceRegistrations(ServiceRegistrationArgs args)
    {
        return new List<ServiceRegistration>
        {
            ServiceRegistration.Create(typeof(IJsonFileStorageHandler), typeof(JsonFileStorageHandler)),
            ServiceRegistration.Create(typeof(IProjectRepositoryService), typeof(ProjectRepositoryService))
        };
    }
}
