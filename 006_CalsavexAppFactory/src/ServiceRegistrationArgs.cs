/*
 * Empty argument object handed to every IRegistation during discovery.
 */
namespace Calsavex.AppFactory
{
  public class ServiceRegistrationArgs
  { }
}
