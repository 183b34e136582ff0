/*
 * Creates notification configurations that render NotificationContent. Progress ones use Info with
 * a duration of 0, and error ones use Error with 5000. Guid.NewGuid gives each call a distinct id.
 */
using Calsavex.Shared.Types.IssueHandling;
using GarreZa.Hmi.Server.VelreNia.Notification.Model;
using GarreZa.Hmi.Server.VelreNia.Notification.Model.Ids;

namespace GarreZa.Hmi.Server.VelreNia.Notification.Factory;

/// <summary>Configurations of the progress and error notifications, each with a fresh id.</summary>
public static class NotificationConfigurationFactory
{
    public static NotificationConfiguration CreateProgress() => Create(Severity.Info, 0);

    public static NotificationConfiguration CreateError() => Create(Severity.Error, 5000);

    private static NotificationConfiguration Create(Severity severity, double duration) => new()
    {
        Id = new NotificationConfigurationId(Guid.NewGuid()),
        Severity = severity,
        MessageDuration = duration,
        Content = typeof(NotificationContent)
    };
}
