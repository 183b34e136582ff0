/*
 * Icon placement, with Left as 0 and Right as 1.
 */
namespace GarreZa.Hmi.Server.VelreNia.Shared.WellKnownTypes;

public enum WellKnownIconPosition
{
    Left,
    Right
}
