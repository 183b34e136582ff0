/*
 * Defines the contract that registration classes implement and the entry type they return: an
 * interface type paired with an implementation type and tagged with a kind. Create is the only
 * factory, so every entry built here is tagged Create, and AppServices adds each entry as a
 * singleton without reading the tag.
 */
using Calsavex.AppFactory.Services;

namespace Calsavex.AppFactory
{
  public interface IRegistation
  {
    IEnumerable<ServiceRegistration> GetServiceRegistrations(ServiceRegistrationArgs args);
  }

  public class ServiceRegistration
  {
    internal RegistrationType RegistrationType { get; }
    public Type ServiceInterface { get; }
    public Type ServiceInstance { get; }

    private ServiceRegistration(Type serviceInterface, Type serviceInstance, RegistrationType registrationType)
    {
      this.ServiceInterface = serviceInterface;
      this.ServiceInstance = serviceInstance;
      this.RegistrationType = registrationType;
    }

    public static ServiceRegistration Create(Type serviceInterface, Type serviceInstance)
    {
      return new ServiceRegistration(serviceInterface, serviceInstance, RegistrationType.Create);
    }
  }

  internal enum RegistrationType
  {
    Create,
    Replace,
    Decorate,
  }
}
