/*
 * Notification levels with implicit values, from Info 0 to Error 3.
 */
namespace GarreZa.Hmi.Server.VelreNia.Notification.Model;

public enum NotificationSeverity
{
    Info,
    Success,
    Warning,
    Error
}
