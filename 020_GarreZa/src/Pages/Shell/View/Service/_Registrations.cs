/*
 * Maps IShellUiService to its ShellUiService implementation, handing back a fresh one-entry
 * registration list on every call.
 */
using Calsavex.AppFactory;
using GarreZa.Pages.Shell.View.Service;

namespace GarreZa.Pages.Shell.View.Service;

public class _Registrations : IRegistation
{
    public IEnumerable<ServiceRegistration> GetServiceRegistrations(ServiceRegistrationArgs args)
    {
        var registrations = new List<ServiceRegistration>
        {
            ServiceRegistration.Create(typeof(IShellUiService), typeof(ShellUiService)),
        };

        return registrations;
    }
}
