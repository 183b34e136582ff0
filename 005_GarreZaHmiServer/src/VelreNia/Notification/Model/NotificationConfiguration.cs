/*
 * Immutable record that carries what a notification needs before it is converted: its id, issue
 * severity, display duration, the component type to render and a priority rule.
 */
using System;
using Calsavex.Shared.Types.IssueHandling;
using GarreZa.Hmi.Server.VelreNia.Notification.Model.Ids;

namespace GarreZa.Hmi.Server.VelreNia.Notification.Model;

public record NotificationConfiguration
{
    public NotificationConfigurationId Id { get; init; }
    public Severity Severity { get; init; }
    public double MessageDuration { get; init; }
    public Type Content { get; init; }
    public object PriorityRule { get; init; }
}
