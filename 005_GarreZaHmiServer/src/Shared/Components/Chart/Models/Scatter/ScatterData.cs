/*
 * Data container typed to ScatterDataset items; LineChartJs fills its datasets and their points.
 */
using System.Text.Json.Serialization;
using GarreZa.Hmi.Server.Shared.Components.Chart.Interfaces;
using GarreZa.Hmi.Server.Shared.Components.Chart.Models.Common;

namespace GarreZa.Hmi.Server.Shared.Components.Chart.Models.Scatter;

public class ScatterData : Common.Data<ScatterDataset>
{ }
