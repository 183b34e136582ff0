/*
 * Pairs the IParameterServiceOld contract with ParameterService as its implementation, handing
 * that single mapping to the app factory's registration step.
 */
using Calsavex.AppFactory;

using System.Collections.Generic;

namespace GarreZa.Features.Parameters.Common.Service;

public class _Registrations : IRegistation
{
    public IEnumerable<ServiceRegistration> GetServiceRegistrations(ServiceRegistrationArgs args)
    {
        yield return ServiceRegistration.Create(typeof(IParameterServiceOld), typeof(ParameterService));
    }
}
