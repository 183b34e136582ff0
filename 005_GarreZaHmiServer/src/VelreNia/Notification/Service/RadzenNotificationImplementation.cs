/*
 * Adapts the app's NotificationMessage to the Radzen NotificationService and back. Notify converts
 * outgoing messages, and Messages wraps each message Radzen currently holds. Remove finds the
 * Radzen message whose payload equals the given message's payload. Severities map one to one in
 * both directions, with Info as the fallback. Detail content is re-wrapped so that each side's
 * fragment receives its own service object.
 */
using System.Collections.Generic;
using System.Linq;
using GarreZa.Hmi.Server.VelreNia.Notification.Model;

namespace GarreZa.Hmi.Server.VelreNia.Notification.Service;

/// <summary>
///     Notification implementation leveraging the NotificationService from the Radzen.Blazor package.
/// </summary>
public class RadzenNotificationImplementation : INotificationImplementation
{
    private readonly Radzen.NotificationService _notificationService;
    /// <summary>
    /// Duration reported for Radzen messages whose duration is null.
    /// </summary>
    private const double DefaultDuration = 0;

    public RadzenNotificationImplementation(Radzen.NotificationService notificationService)
    {
        _notificationService = notificationService;
    }

    public void Notify(NotificationMessage message)
    {
        var radzenMessage = ConvertToRadzenMessage(message);
        _notificationService.Notify(radzenMessage);
    }

    /// <summary>
    /// Each read builds a new list of converted copies, so removing from that list does not affect
    /// Radzen; use Remove instead.
    /// </summary>
    public IList<NotificationMessage> Messages => _notificationService.Messages
        .Select(ConvertFromRadzenMessage)
        .ToList();

    public void Remove(NotificationMessage message)
    {
        // Payload equality identifies the message. A message read through Messages keeps the
        // original payload object, so the match succeeds. Only the first matching Radzen message
        // is removed.
        var radzenMessage = _notificationService.Messages.FirstOrDefault(m => m.Payload?.Equals(message.Payload) ?? false);
        if (radzenMessage != null)
            _notificationService.Messages.Remove(radzenMessage);
    }

    private NotificationMessage ConvertFromRadzenMessage(Radzen.NotificationMessage radzenMessage)
    {
        return new NotificationMessage
        {
            Severity = ConvertSeverity(radzenMessage.Severity),
            Style = radzenMessage.Style,
            Duration = GetDuration(radzenMessage.Duration),
            CloseOnClick = radzenMessage.CloseOnClick,
            Payload = radzenMessage.Payload,
            DetailContent = _ => builder => { radzenMessage.DetailContent?.Invoke(_notificationService).Invoke(builder); }
        };
    }

    private static double GetDuration(double? duration)
    {
        return duration ?? DefaultDuration;
    }


    private static Radzen.NotificationSeverity ConvertSeverity(NotificationSeverity severity)
    {
        switch (severity)
        {
            case NotificationSeverity.Info:
                return Radzen.NotificationSeverity.Info;
            case NotificationSeverity.Success:
                return Radzen.NotificationSeverity.Success;
            case NotificationSeverity.Warning:
                return Radzen.NotificationSeverity.Warning;
            case NotificationSeverity.Error:
                return Radzen.NotificationSeverity.Error;
        }

        // Unmapped severity values fall back to Info.
        return Radzen.NotificationSeverity.Info;
    }

    private static NotificationSeverity ConvertSeverity(Radzen.NotificationSeverity severity)
    {
        switch (severity)
        {
            case Radzen.NotificationSeverity.Info:
                return NotificationSeverity.Info;
            case Radzen.NotificationSeverity.Success:
                return NotificationSeverity.Success;
            case Radzen.NotificationSeverity.Warning:
                return NotificationSeverity.Warning;
            case Radzen.NotificationSeverity.Error:
                return NotificationSeverity.Error;
        }

        return NotificationSeverity.Info;
    }

    private Radzen.NotificationMessage ConvertToRadzenMessage(NotificationMessage message)
    {
        return new Radzen.NotificationMessage
        {
            Severity = ConvertSeverity(message.Severity),
            Style = message.Style,
            Duration = message.Duration,
            CloseOnClick = message.CloseOnClick,
            Payload = message.Payload,
            DetailContent = _ => builder => { message.DetailContent?.Invoke(this).Invoke(builder); }
        };
    }
}
