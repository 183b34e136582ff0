/*
 * Declares Connect and a settable OnConnectionEstablished callback, which is a single Action and
 * not an event.
 */
namespace GarreZa.Hmi.Server.VelreNia.Connection.Service;

public interface IConnectionService
{
    Action OnConnectionEstablished { get; set; }
    void Connect();
}
