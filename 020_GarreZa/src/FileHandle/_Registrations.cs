/*
 * Maps IFileService to FileService as this class's only service registration.
 */
using Calsavex.AppFactory;

namespace GarreZa.FileHandle;

public class _Registrations : IRegistation
{
    public IEnumerable<ServiceRegistration> GetServiceRegistrations(ServiceRegistrationArgs args)
    {
        yield return ServiceRegistration.Create(typeof(IFileService), typeof(FileService));
    }
}
