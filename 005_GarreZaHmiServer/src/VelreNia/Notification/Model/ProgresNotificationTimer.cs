/*
 * System.Timers.Timer that also carries the string id of its notification, so an Elapsed handler
 * can find the matching task.
 */
using System.Timers;

namespace GarreZa.Hmi.Server.VelreNia.Notification.Model;

public class ProgresNotificationTimer : System.Timers.Timer
{
    public ProgresNotificationTimer(int timeInterval, string id) : base(timeInterval)
    {
        Id = id;
    }

    public string Id { get; }
}
