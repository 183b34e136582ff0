/*
 * Holds chart type names as string constants in a struct instead of enum members, so they can be
 * assigned directly to string properties such as IChartConfig.Type.
 */
namespace GarreZa.Hmi.Server.Shared.Components.Chart.Enums;

/// <summary>
/// Possible types of chart.
/// </summary>
public struct ChartType
{
    public const string Bar = "bar";
    public const string Line = "line";
    public const string Pie = "pie";
    public const string Doughnut = "doughnut";
    public const string Radar = "radar";
    public const string Bubble = "bubble";
    public const string PolarArea = "polarArea";
    public const string Scatter = "scatter";
}
