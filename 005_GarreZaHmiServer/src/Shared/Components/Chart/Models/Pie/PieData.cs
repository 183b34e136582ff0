/*
 * Data container typed to PieDataset items that declares no members of its own.
 */
using GarreZa.Hmi.Server.Shared.Components.Chart.Interfaces;
using System.Text.Json.Serialization;

namespace GarreZa.Hmi.Server.Shared.Components.Chart.Models.Pie;

public class PieData : Common.Data<PieDataset>
{ }
