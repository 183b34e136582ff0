/*
 * Declares showing a notification from a configuration and removing one by its string id if it
 * exists.
 */
using GarreZa.Hmi.Server.VelreNia.Notification.Model;

namespace GarreZa.Hmi.Server.VelreNia.Notification.Service;

public interface INotificationService
{
    void Notify(NotificationConfiguration notificationConfiguration);
    void RemoveNotificationIfExists(string notificationId);
}
