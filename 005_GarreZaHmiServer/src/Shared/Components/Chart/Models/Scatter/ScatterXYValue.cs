/*
 * One point stored as decimal x and y under lowercase JSON names; LineChartJs puts Unix seconds in
 * X.
 */
using System.Text.Json.Serialization;

namespace GarreZa.Hmi.Server.Shared.Components.Chart.Models.Scatter;

public class ScatterXYValue
{
    [JsonPropertyName("x")]
    public decimal X { get; set; }

    [JsonPropertyName("y")]
    public decimal Y { get; set; }
}
