/*
 * Data container typed to RadarDataset items that declares no members of its own.
 */
using GarreZa.Hmi.Server.Shared.Components.Chart.Interfaces;
using System.Text.Json.Serialization;

namespace GarreZa.Hmi.Server.Shared.Components.Chart.Models.Radar;

public class RadarData : Common.Data<RadarDataset>
{ }
