/*
 * Supplies this namespace's service registrations: IShellUiService maps to ShellUiService, and
 * IEditorBuildService maps to EditorBuildService, which ShellUiService takes in its constructor.
 * Each call returns a new list.
 */
using Calsavex.AppFactory;

namespace GarreZa.Shell.View.Service
{
  public class _Registrations : IRegistation
  {
    public IEnumerable<ServiceRegistration> GetServiceRegistrations(ServiceRegistrationArgs args)
    {
      List<ServiceRegistration> list;
      List<ServiceRegistration> registrations = 
      [
        ServiceRegistration.Create(typeof(IShellUiService), typeof(ShellUiService)),
        ServiceRegistration.Create(typeof(IEditorBuildService), typeof(EditorBuildService))
      ];

      list = registrations;
      return list;
    }
  }
}
