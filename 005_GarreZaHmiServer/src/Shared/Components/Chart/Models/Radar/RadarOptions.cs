/*
 * Radar chart options serialized to JSON. Responsive defaults to true, maintainAspectRatio
 * defaults to false, and elements is left out when null.
 */
using GarreZa.Hmi.Server.Shared.Components.Chart.Interfaces;
using System.Text.Json.Serialization;

namespace GarreZa.Hmi.Server.Shared.Components.Chart.Models.Radar;

public class RadarOptions : IOptions
{

    [JsonPropertyName("elements")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public RadarOptionsElements? Elements { get; set; }

    [JsonPropertyName("maintainAspectRatio")]
    public bool MaintainAspectRatio { get; set; }

    [JsonPropertyName("responsive")]
    public bool Responsive { get; set; } = true;


}
