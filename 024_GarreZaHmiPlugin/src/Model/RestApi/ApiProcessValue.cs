/*
 * Serializable REST form of a process value: the id is a plain Guid, and both string fields
 * default to empty.
 */
using GarreZa.Hmi.Plugin.Model;

namespace GarreZa.Hmi.Plugin.Model.RestApi;

internal class ApiProcessValue
{
    public Guid Id { get; init; }

    public string PlcEndPoint { get; init; } = string.Empty;

    public string PlcAdress { get; init; } = string.Empty;

    public float Value { get; init; }

    public PlcConnectionType ConnectionType { get; init; }
}
