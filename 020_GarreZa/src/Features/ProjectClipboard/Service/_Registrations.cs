/*
 * Registers ClipboardController as the implementation resolved for IClipboardController.
 */
using Calsavex.AppFactory;

namespace GarreZa.Features.ProjectClipboard.Service;

public class _Registrations : IRegistation
{
    public IEnumerable<ServiceRegistration> GetServiceRegistrations(ServiceRegistrationArgs args)
    {
        yield return ServiceRegistration.Create(typeof(IClipboardController), typeof(ClipboardController));
    }
}
