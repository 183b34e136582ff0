/*
 * Registers ProjectItemPropertyViewService as the implementation resolved for
 * IProjectItemPropertyViewService.
 */
using Calsavex.AppFactory;

namespace GarreZa.Features.Project.Property.View;

public class _Registrations : IRegistation
{
    public IEnumerable<ServiceRegistration> GetServiceRegistrations(ServiceRegistrationArgs args)
    {
        yield return ServiceRegistration.Create(typeof(IProjectItemPropertyViewService), typeof(ProjectItemPropertyViewService));
    }
}
