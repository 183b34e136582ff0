/*
 * Declares a chart configuration made of a canvas id, a type string and options.
 */
namespace GarreZa.Hmi.Server.Shared.Components.Chart.Interfaces;

public interface IChartConfig
{
    string CanvasId { get; }
    string Type { get; set; }
    IOptions Options { get; }
}
