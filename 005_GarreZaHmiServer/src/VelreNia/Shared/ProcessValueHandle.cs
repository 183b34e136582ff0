/*
 * Ways a value is handled, with explicit values from None 0 to TextInput 3000.
 */
namespace GarreZa.Hmi.Server.VelreNia.Shared;

public enum ProcessValueHandle
{
    None = 0,
    SetValue = 1000,
    Switch = 2000,
    TextInput = 3000,
}
