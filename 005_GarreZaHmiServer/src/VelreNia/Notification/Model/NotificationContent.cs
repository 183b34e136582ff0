/*
 * Renders a notification's message inside a div carrying the given id. AddContent writes the
 * message as text, so any markup in it is shown literally and not interpreted.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace GarreZa.Hmi.Server.VelreNia.Notification.Model;

/// <summary>The body of a notification: its message.</summary>
public class NotificationContent : ComponentBase
{
    [Parameter] public string Id { get; set; } = string.Empty;
    [Parameter] public string Message { get; set; } = string.Empty;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", Id);
        builder.AddContent(2, Message);
        builder.CloseElement();
    }
}
