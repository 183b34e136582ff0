/*
 * Maps the recent-solution-item service interface to its implementation for the application
 * factory.
 */
using Calsavex.AppFactory;

namespace GarreZa.Features.RecentProjectItems.Model;

public class _Registrations : IRegistation
{
    public IEnumerable<ServiceRegistration> GetServiceRegistrations(ServiceRegistrationArgs args)
    {
        yield return ServiceRegistration.Create(typeof(IRecentSolutionItemService), typeof(RecentSolutionItemService));
    }
}
