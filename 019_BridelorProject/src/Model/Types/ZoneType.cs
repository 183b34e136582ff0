namespace Bridelor.Project.Model.Types;

/// <summary>
/// InputInverted at 101 lies outside the 0 to 4 run of the base kinds.
/// </summary>
public enum ZoneType
{
    In = 0,
    InOut = 1,
    Out = 2,
    MemorySet = 3,
    MemoryReset = 4,
    InputInverted = 101,
    /// <summary>No kind chosen; the zone checks treat it like InOut.</summary>
    Undefined = -1
}
