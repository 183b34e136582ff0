/*
 * Declares an async query for graph data sets over a time range, where params takes any number of
 * process value infos.
 */
using Calsavex.Connectivity.Common;
using GarreZa.Hmi.Server.Shared.Components.Chart;

namespace GarreZa.Hmi.Server.Service;

public interface IHistoryDataService
{
    Task<List<GraphDataSet>> GetData(DateTimeOffset from, DateTimeOffset to, params IProcessValueInfo[] processvalues);
}
