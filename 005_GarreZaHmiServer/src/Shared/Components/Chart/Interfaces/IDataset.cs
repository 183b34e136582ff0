/*
 * Declares a chart data set with an id and a type; the generic form is also an IList of T and
 * exposes a Data list.
 */
using GarreZa.Hmi.Server.Shared.Components.Chart.Enums;

namespace GarreZa.Hmi.Server.Shared.Components.Chart.Interfaces;

public interface IDataset
{
    string Id { get; set; }
    ChartType Type { get; set; }
}

public interface IDataset<T> : IList<T>, IDataset
{
    List<T> Data { get; set; }
}
