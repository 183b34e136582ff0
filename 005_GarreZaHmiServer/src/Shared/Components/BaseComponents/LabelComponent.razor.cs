/*
 * Renders Text in a label element inside a container div, with classes and styles combined from
 * the inherited control and label members.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace GarreZa.Hmi.Server.Shared.Components.BaseComponents;

/// <summary>A text with the panel's control and font styling.</summary>
public class LabelComponent : ComponentWithLabelBase
{
    [Parameter] public string? Text { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddMultipleAttributes(1, GetContainerAttributes());
        builder.OpenElement(2, "label");
        builder.AddAttribute(3, "id", Id);
        builder.AddAttribute(4, "class", ControlClass + " " + LabelClass);
        // Trim only removes spaces at the outer ends. An empty style in the middle leaves a double
        // space, which does not change the style.
        builder.AddAttribute(5, "style", $"{DimensionStyle} {ControlStyle} {ControlWithLabelStyle}".Trim());
        builder.AddContent(6, Text);
        builder.CloseElement();
        builder.CloseElement();
    }
}
