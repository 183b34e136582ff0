using System.Collections.Generic;
using Calsavex.AppFactory;
using Calsavex.Diagnostics.DiagnosticPackage;

namespace GarreZa.Diagnostic.Service;

/// <summary>
/// Registers what the studio adds to the diagnostic packages of Calsavex.Diagnostics.
/// </summary>
public class _Registrations : IRegistation
{
    public IEnumerable<ServiceRegistration> GetServiceRegistrations(ServiceRegistrationArgs args)
    {
        return new List<ServiceRegistration>
        {
            ServiceRegistration.Create(typeof(IDiagnosticPackageDataExtension), typeof(DiagnosticPackageDataExtension))
        };
    }
}
