/*
 * Registers SolutionExplorerController as the implementation of ISolutionExplorerController with
 * the app factory.
 */
using Calsavex.AppFactory;

namespace GarreZa.Pages.SolutionExplorer.Service;

public class _Registrations : IRegistation
{
    public IEnumerable<ServiceRegistration> GetServiceRegistrations(ServiceRegistrationArgs args)
    {
        yield return ServiceRegistration.Create(typeof(ISolutionExplorerController), typeof(SolutionExplorerController));
    }
}
