/*
 * Chart configuration of type "line", serialized with System.Text.Json. CanvasId is a new Guid
 * string for each instance and is kept out of the JSON.
 */
using System.Text.Json.Serialization;
using GarreZa.Hmi.Server.Shared.Components.Chart.Interfaces;
using GarreZa.Hmi.Server.Shared.Components.Chart.Models.Common;

namespace GarreZa.Hmi.Server.Shared.Components.Chart.Models.Line;

public class LineChartConfig : IChartConfig
{
    [JsonIgnore]
    public string CanvasId { get; } = Guid.NewGuid().ToString();

    [JsonPropertyName("type")]
    public string Type { get; set; } = "line";

    [JsonPropertyName("data")]
    public LineData Data { get; set; } = new LineData();

    [JsonPropertyName("options")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public Common.Options Options { get; set; }


    /// <summary>
    /// Exposes the same Options object through the interface as IOptions.
    /// </summary>
    IOptions IChartConfig.Options => Options;
}
