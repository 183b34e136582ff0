using Calsavex.AppFactory;

namespace GarreZa.Features.ErrorHandling;

public class _Registrations : IRegistation
{
    public IEnumerable<ServiceRegistration> GetServiceRegistrations(ServiceRegistrationArgs args)
    {
        // Callers resolve the error list through IErrorListController.
        yield return ServiceRegistration.Create(typeof(IErrorListController), typeof(ErrorListController));
    }
}
