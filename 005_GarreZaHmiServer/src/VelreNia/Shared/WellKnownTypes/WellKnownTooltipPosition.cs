/*
 * Tooltip sides with implicit values, from Top 0 to Right 3.
 */
namespace GarreZa.Hmi.Server.VelreNia.Shared.WellKnownTypes;

public enum WellKnownTooltipPosition
{
    Top,
    Bottom,
    Left,
    Right
}
