/*
 * Renders a div holding a lamp span, whose class ends in the operation mode's name in lower case,
 * followed by one empty span per icon class in list order.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using GarreZa.Hmi.Server.VelreNia.Shared.Model;

namespace GarreZa.Hmi.Server.VelreNia.Shared.Component;

/// <summary>A status lamp coloured by the operation mode, followed by icons given as CSS classes.</summary>
public class StatusComponent : ComponentBase
{
    [Parameter] public OperationMode Led { get; set; }
    [Parameter] public List<string> Icons { get; set; } = [];

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "status-container");
        builder.OpenElement(2, "span");
        builder.AddAttribute(3, "class", $"status-led status-led-{Led.ToString().ToLowerInvariant()}");
        builder.CloseElement();
        foreach (var icon in Icons)
        {
            // Every icon reuses sequence numbers 4 and 5, because sequence numbers mark a position
            // in this code for the renderer's diffing, not a count of elements.
            builder.OpenElement(4, "span");
            builder.AddAttribute(5, "class", icon);
            builder.CloseElement();
        }
        builder.CloseElement();
    }
}
