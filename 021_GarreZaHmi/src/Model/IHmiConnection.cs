/*
 * Lists the connection kinds and exposes a connection's kind as a settable property.
 */
namespace GarreZa.Hmi.Model;

public enum HmiConnectionType
{
    Default = 0,
    Ads = 1000,
    OPC = 2000
}

public interface IHmiConnection
{
    HmiConnectionType Type { get; set; }
}
