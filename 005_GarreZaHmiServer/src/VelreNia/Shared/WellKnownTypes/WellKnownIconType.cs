/*
 * Icon source kind, with Class as 0 and Svg as 1.
 */
namespace GarreZa.Hmi.Server.VelreNia.Shared.WellKnownTypes;

public enum WellKnownIconType
{
    Class,
    Svg
}
