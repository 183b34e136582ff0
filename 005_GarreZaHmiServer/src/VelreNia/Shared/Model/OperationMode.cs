/*
 * Operation modes with explicit values in steps of 10000, from None 0 to Error 40000.
 */
namespace GarreZa.Hmi.Server.VelreNia.Shared.Model;

public enum OperationMode
{
    None = 0,
    AutomationSelected = 10000,
    Automation = 20000,
    Manual = 30000,
    Error = 40000,
}
