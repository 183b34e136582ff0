/*
 * Lists this feature's service registrations, mapping the storage service and cross-sequence
 * controller interfaces to their implementations; a new list is built on each call.
 */
using Calsavex.AppFactory;

namespace GarreZa.Features.LogicDiagram.View;

public class _Registrations : IRegistation
{
    public IEnumerable<ServiceRegistration> GetServiceRegistrations(ServiceRegistrationArgs args)
    {
        var services = new List<ServiceRegistration>();

        services.Add(ServiceRegistration.Create(typeof(ILogicLayerStorageService), typeof(LogicLayerStorageService)));
        services.Add(ServiceRegistration.Create(typeof(ICrossSequenceController), typeof(CrossSequenceController)));

        return services;
    }
}
