namespace Calsavex.Aspects.Metalama.Synchronize;

/// <summary>
/// Switches what <see cref="SynchronizeAttribute"/> wraps in the per-object lock: public methods and
/// public property setters. Both are on by default.
/// </summary>
public static class SynchronizationParamsSettings
{
    public static bool OnMethod { get; set; } = true;

    public static bool OnProperties { get; set; } = true;
}
