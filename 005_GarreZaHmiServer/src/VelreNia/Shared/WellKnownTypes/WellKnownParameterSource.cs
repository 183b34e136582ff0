/*
 * Parameter scopes, with Plant as 0, HardwareZone as 1 and Sequence as 2.
 */
namespace GarreZa.Hmi.Server.VelreNia.Shared.WellKnownTypes;

public enum WellKnownParameterSource
{
    Plant,
    HardwareZone,
    Sequence
}
