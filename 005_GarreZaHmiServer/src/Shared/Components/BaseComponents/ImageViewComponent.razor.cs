/*
 * Renders an img inside a container div, with id, class and style taken from the inherited members
 * and src taken as given in Path.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace GarreZa.Hmi.Server.Shared.Components.BaseComponents;

/// <summary>An image from the given path under wwwroot.</summary>
public class ImageViewComponent : ComponentBase
{
    [Parameter] public string? Path { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddMultipleAttributes(1, GetContainerAttributes());
        builder.OpenElement(2, "img");
        builder.AddAttribute(3, "id", Id);
        builder.AddAttribute(4, "src", Path);
        builder.AddAttribute(5, "class", ControlClass);
        // The two styles are joined by a space and trimmed. If one is empty, no leading or
        // trailing space remains.
        builder.AddAttribute(6, "style", $"{DimensionStyle} {ControlStyle}".Trim());
        builder.CloseElement();
        builder.CloseElement();
    }
}
