namespace GarreZa.Hmi.Server.Shared.Components.Chart.Enums;

/// <summary>
/// Axis ids passed to chart.js.
/// </summary>
public struct Axes
{
    public const string X = "x";
    public const string Y = "y";

    /// <summary>
    /// Leave the parameter empty, chart.js takes valueAxis by default 
    /// </summary>
    public const string? Default = null;
}
