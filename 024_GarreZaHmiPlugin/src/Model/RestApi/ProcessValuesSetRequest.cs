/*
 * Body for writing process values: the public constructor copies each IProcessValue into an
 * ApiProcessValue and unwraps its id to a Guid, so only the flat API form is serialized.
 */
using System.Text.Json.Serialization;
using GarreZa.Hmi.Plugin.Model;

namespace GarreZa.Hmi.Plugin.Model.RestApi;
public class ProcessValuesSetRequest
{
    public ProcessValuesSetRequest() { }

    /// <summary>
    /// Though private, this property is included by System.Text.Json, and a request built with the
    /// parameterless constructor leaves it null.
    /// </summary>
    [JsonInclude]
    private IEnumerable<ApiProcessValue> ApiProcessValues { get; set; }

    public ProcessValuesSetRequest(IEnumerable<IProcessValue> valuesToSet)
    {
        this.ApiProcessValues = ConvertValues(valuesToSet);
    }

    /// <summary>
    /// Builds the list eagerly, so later changes to the source do not reach the request; a null
    /// source throws ArgumentNullException, and an empty one gives an empty list.
    /// </summary>
    private static IEnumerable<ApiProcessValue> ConvertValues(IEnumerable<IProcessValue> valuesToSet)
    {
        ArgumentNullException.ThrowIfNull(valuesToSet);

        var list = new List<ApiProcessValue>();

        foreach (var processValue in valuesToSet)
        {
            var apiProcessValue = new ApiProcessValue()
            {
                Id = processValue.Id.Guid,
                Value = processValue.Value,
                ConnectionType = processValue.ConnectionType,
                PlcAdress = processValue.PlcAdress,
                PlcEndPoint = processValue.PlcEndPoint,
            };

            list.Add(apiProcessValue);
        }

        return list;
    }
}
