/*
 * Platform-neutral notification shape that the HMI service builds and the notification
 * implementation converts. DetailContent is a delegate that receives the implementation and
 * returns the Blazor fragment to render.
 */
using Microsoft.AspNetCore.Components;
using GarreZa.Hmi.Server.VelreNia.Notification.Service;

namespace GarreZa.Hmi.Server.VelreNia.Notification.Model;

public class NotificationMessage
{
    public delegate RenderFragment NotificationRenderFragment(INotificationImplementation notificationImplementation);

    public NotificationSeverity Severity { get; set; }
    public string Style { get; set; }
    public double Duration { get; set; }
    public bool CloseOnClick { get; set; }
    public object Payload { get; set; }
    public NotificationRenderFragment DetailContent { get; set; }
}
