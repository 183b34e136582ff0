/*
 * Describes one PLC process value: its id, float value, PLC endpoint and address, and whether it
 * is reached over OPC UA or ADS.
 */
using Calsavex.Connectivity.Common;

namespace GarreZa.Hmi.Plugin.Model;

public interface IProcessValue
{
    ProcessValueId Id { get; }

    float Value { get; }

    string PlcEndPoint { get; }

    string PlcAdress { get; }

    PlcConnectionType ConnectionType { get; }
}

public enum PlcConnectionType
{
    OpcUa = 0,
    Ads = 1,
}
