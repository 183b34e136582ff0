/*
 * Supplies the app factory with this library's services: IDiagnosticPackageService resolves to
 * DiagnosticPackageService, the list's only entry.
 */
using Calsavex.AppFactory;
using Calsavex.Diagnostics.DiagnosticPackage;

namespace Calsavex.Diagnostics;

internal class _Registrations : IRegistation
{
    public IEnumerable<ServiceRegistration> GetServiceRegistrations(ServiceRegistrationArgs args)
    {
        return new List<ServiceRegistration>
        {
            ServiceRegistration.Create(typeof(IDiagnosticPackageService), typeof(DiagnosticPackageService))
        };
    }
}
