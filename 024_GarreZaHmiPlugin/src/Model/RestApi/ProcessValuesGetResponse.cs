/*
 * Answer to a range query: it echoes the range and ids and adds a message and rows that each pair
 * a timestamp with float values; the row list may be null.
 */
namespace GarreZa.Hmi.Plugin.Model.RestApi;

public class ProcessValuesGetResponse
{
    public DateTimeOffset From { get; set; }

    public DateTimeOffset To { get; set; }

    public Guid[] ValueIdsAsGuid { get; set; }

    public List<ProcessValuesGetResponseResultRow>? ResultValueRows { get; set; }

    public string ResultMessage { get; set; }
}

public class ProcessValuesGetResponseResultRow
{
    public DateTimeOffset Timestamp { get; set; }

    public float[] ResultValues { get; set; }
}
