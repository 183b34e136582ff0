/*
 * Registers PropertyGridUiController as the type resolved for IPropertyGridUiController.
 */
using Calsavex.AppFactory;

namespace GarreZa.Property.View.Service;

public class _Registrations : IRegistation
{
    public IEnumerable<ServiceRegistration> GetServiceRegistrations(ServiceRegistrationArgs args)
    {
        yield return ServiceRegistration.Create(typeof(IPropertyGridUiController), typeof(PropertyGridUiController));
    }
}
