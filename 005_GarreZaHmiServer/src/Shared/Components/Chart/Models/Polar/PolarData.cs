/*
 * Data container typed to PolarDataset items that declares no members of its own.
 */
using GarreZa.Hmi.Server.Shared.Components.Chart.Interfaces;
using System.Text.Json.Serialization;

namespace GarreZa.Hmi.Server.Shared.Components.Chart.Models.Polar;

public class PolarData : Common.Data<PolarDataset>
{ }
