/*
 * Implements IHistoryDataService by ignoring the requested range and process values and returning
 * one generated series. The series has 50 points, one second apart, starting at the current time,
 * and each value is drawn uniformly from 0 up to but not including 10.
 */
using GarreZa.Hmi.Server.Service;
using Calsavex.Connectivity.Common;
using GarreZa.Hmi.Server.Shared.Components.Chart;

namespace GarreZa.Hmi.Server.VelreNia.DataRecords.Service;

public class HistoryDataService : IHistoryDataService
{
    public Task<List<GraphDataSet>> GetData(
        DateTimeOffset from,
        DateTimeOffset to,
        params IProcessValueInfo[] processvalues
    )
    {
        return CreateTestData();
    }

    private async Task<List<GraphDataSet>> CreateTestData()
    {
        var graphDataSetList = new List<GraphDataSet>();

        var startDate = DateTimeOffset.Now;

        graphDataSetList.Add(CreateTestDataSet("Test Value 1", startDate));

        return graphDataSetList;
    }

    private GraphDataSet CreateTestDataSet(string nameValue, DateTimeOffset startDate)
    {
        // A new Random is created on each call, so each call produces a different set of values.
        var random = new Random();
        var dataPoints = new List<GraphData>();
        // m runs from 0 to 49, so the last point is 49 seconds after startDate.
        for (var m = 0; m < 50; m++)
        {
            dataPoints.Add(
                new GraphData() { Timestamp = startDate.AddSeconds(m), Value = random.NextDouble() * 10 }
            );
        }
        return new GraphDataSet() { Name = nameValue, Data = dataPoints };
    }
}
