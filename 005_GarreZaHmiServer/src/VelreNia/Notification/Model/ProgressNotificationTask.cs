namespace GarreZa.Hmi.Server.VelreNia.Notification.Model;

/// <summary>A running piece of work, the timer that shows its progress and whether it failed.</summary>
public class ProgressNotificationTask
{
    public ProgressNotificationTask(ProgresNotificationTimer timer, NotificationConfiguration notificationConfiguration, Func<Task> function)
    {
        Timer = timer;
        NotificationConfiguration = notificationConfiguration;
        Function = function;
    }

    public ProgresNotificationTimer Timer { get; }
    public NotificationConfiguration NotificationConfiguration { get; }
    public Func<Task> Function { get; }
    public bool ErrorOccurred { get; set; }
}
