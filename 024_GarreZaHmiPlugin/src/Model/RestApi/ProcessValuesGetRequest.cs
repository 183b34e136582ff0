/*
 * Query for the values of the given ids between two instants.
 */
namespace GarreZa.Hmi.Plugin.Model.RestApi;

public class ProcessValuesGetRequest
{
    public DateTimeOffset From { get; set; }

    public DateTimeOffset To { get; set; }

    public Guid[] ValueIdsAsGuid { get; set; }
}
