/*
 * Maps IBridelorTagsInfoService to BridelorTagsInfoService as the one service registration this
 * class yields.
 */
using Calsavex.AppFactory;

namespace GarreZa.Features.TargetSystem.Service;

public class _Registrations : IRegistation
{
    public IEnumerable<ServiceRegistration> GetServiceRegistrations(ServiceRegistrationArgs args)
    {
        yield return ServiceRegistration.Create(typeof(IBridelorTagsInfoService), typeof(BridelorTagsInfoService));
    }
}
