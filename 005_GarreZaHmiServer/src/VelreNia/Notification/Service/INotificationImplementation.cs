/*
 * Declares a message store in which Notify takes a NotificationMessage, Messages lists them and
 * Remove drops one.
 */
using GarreZa.Hmi.Server.VelreNia.Notification.Model;

namespace GarreZa.Hmi.Server.VelreNia.Notification.Service;

public interface INotificationImplementation
{
    public void Notify(NotificationMessage message);
    
    public IList<NotificationMessage> Messages { get; }
    
    public void Remove(NotificationMessage message);
}
