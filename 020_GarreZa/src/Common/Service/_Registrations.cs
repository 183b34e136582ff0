/*
 * Yields one registration for service setup, mapping IRelatedSequenceItemsService to its
 * implementation, which removes zones and operands around step changes.
 */
using Calsavex.AppFactory;

namespace GarreZa.Common.Service;

public class _Registrations : IRegistation
{
    public IEnumerable<ServiceRegistration> GetServiceRegistrations(ServiceRegistrationArgs args)
    {
        yield return ServiceRegistration.Create(typeof(IRelatedSequenceItemsService), typeof(RelatedSequenceItemsService));
    }
}
