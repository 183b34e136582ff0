/*
 * Data container typed to LineDataset items that declares no members of its own.
 */
using System.Text.Json.Serialization;
using GarreZa.Hmi.Server.Shared.Components.Chart.Interfaces;

namespace GarreZa.Hmi.Server.Shared.Components.Chart.Models.Line;

public class LineData : Common.Data<LineDataset>
{ }
