/*
 * Turns a NotificationConfiguration into a NotificationMessage, hands it to the injected
 * INotificationImplementation, and removes shown messages by id. The configuration's id becomes
 * the message payload. RemoveNotificationIfExists later finds the message again by comparing that
 * payload's string form. Severity is mapped to a display severity. The rendered content is a
 * component of the configured type, given the id text and a severity-dependent message.
 */
using System;
using System.Linq;
using Calsavex.Shared.Types.IssueHandling;
using GarreZa.Hmi.Server.Shared.Resources;
using GarreZa.Hmi.Server.VelreNia.Helpers;
using GarreZa.Hmi.Server.VelreNia.Notification.Model;

namespace GarreZa.Hmi.Server.VelreNia.Notification.Service;

/// <summary>
///     This implementation takes care of the conversion of platform specific notification implementations and proxies as a
///     frontend for business functionality.
/// </summary>
public class HmiNotificationService : INotificationService
{
    /// <summary>
    /// Messages built here never close on click; they disappear only when their duration ends or
    /// through RemoveNotificationIfExists.
    /// </summary>
    private const bool NotificationMessageCloseOnClick = false;

    private INotificationImplementation _notificationImplementation;

    /// <summary>
    ///     Default constructor.
    /// </summary>
    /// <param name="notificationImplementation">The notification implementation</param>
    public HmiNotificationService(INotificationImplementation notificationImplementation)
    {
        _notificationImplementation = notificationImplementation;
    }

    /// <inheritdoc />
    public void Notify(NotificationConfiguration notificationConfiguration)
    {
        var message = CreateNotificationMessage(notificationConfiguration);
        _notificationImplementation.Notify(message);
    }

    /// <inheritdoc />
    public void RemoveNotificationIfExists(string notificationId)
    {
        // Matches on the payload's ToString, so callers must pass the id's string form, as
        // ProgressService does with Id.ToString(). Messages with a null payload are skipped, and
        // only the first match is removed.
        var exists = _notificationImplementation.Messages.FirstOrDefault(m => m.Payload != null && m.Payload.ToString()!.Equals(notificationId));
        if (exists != null) _notificationImplementation.Remove(exists);
    }

    private NotificationMessage CreateNotificationMessage(NotificationConfiguration notificationConfiguration)
    {
        // The content component gets the id as its interpolated string form, while Payload keeps
        // the id object itself for later matching.
        return new NotificationMessage
        {
            Severity = GetNotificationMessageSeverity(notificationConfiguration.Severity),
            Style = HtmlStyleHelper.GetNotificationMessageStyle(),
            Duration = notificationConfiguration.MessageDuration,
            CloseOnClick = NotificationMessageCloseOnClick,
            Payload = notificationConfiguration.Id,
            DetailContent = GetNotificationMessageContent(notificationConfiguration.Content, $"{notificationConfiguration.Id}", GetMessage(notificationConfiguration.Severity))
        };
    }

    /// <summary>
    /// Error and Fatal map to the error text; Warning and Info show the in-progress text.
    /// </summary>
    private string GetMessage(Severity severity)
    {
        switch (severity)
        {
            case Severity.Error:
            case Severity.Fatal:
                return HmiResource.ErrorDuringOperation;
            default:
                return HmiResource.OperationInProgress;
        }
    }

    private static NotificationSeverity GetNotificationMessageSeverity(Severity severity)
    {
        switch (severity)
        {
            case Severity.Info:
                return NotificationSeverity.Info;
            case Severity.Warning:
                return NotificationSeverity.Warning;
            case Severity.Error:
                return NotificationSeverity.Error;
            // Fatal has no distinct display severity and is shown as Error.
            case Severity.Fatal:
                return NotificationSeverity.Error;
            default:
                // Severity values not listed above fall back to Info rather than throwing.
                return NotificationSeverity.Info;
        }
    }

    private static NotificationMessage.NotificationRenderFragment GetNotificationMessageContent(Type componentType, string id, string message)
    {
        // The implementation argument is ignored. The fragment opens a component of componentType
        // and sets its Id and Message parameters, so that type must accept those two string
        // parameters.
        return _ => builder =>
        {
            builder.OpenComponent(0, componentType);
            builder.AddAttribute(1, "Id", id);
            builder.AddAttribute(1, "Message", message);
            builder.CloseComponent();
        };
    }
}
