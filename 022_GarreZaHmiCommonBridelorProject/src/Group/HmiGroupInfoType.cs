namespace GarreZa.Hmi.Common.BridelorProject.Group;

/// <summary>
/// Hmi section tipleri
/// </summary>
public enum HmiGroupInfoType
{
    /// <summary>
    /// None is the zero value, so an unset or default-initialized field reads as None rather than
    /// as a real section type.
    /// </summary>
    None = 0,
    /// <summary>
    /// Kabin adımlarını gösteren Step Bar
    /// </summary>
    Step = 100,
    /// <summary>
    /// Cabin Zone Group
    /// </summary>
    Zone = 300,
    /// <summary>
    /// Cabin List Group
    /// </summary>
    Parameter = 500,
    /// <summary>
    /// Cabin Motion Zone
    /// </summary>
    Cmz = 700
}
