using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using GarreZa.Hmi.Server.VelreNia.Shared.WellKnownTypes;

namespace GarreZa.Hmi.Server.Shared.Components.BaseComponents;

/// <summary>
/// A button icon: a CSS class icon, or SVG content drawn in a view box of the given size. Without
/// a class or SVG content nothing is drawn.
/// </summary>
public class IconComponent : Microsoft.AspNetCore.Components.ComponentBase
{
    [Parameter] public WellKnownIconType IconType { get; set; }
    [Parameter] public string? IconSvg { get; set; }
    [Parameter] public string? IconClass { get; set; }
    [Parameter] public string? IconStyle { get; set; }
    [Parameter] public int IconMargin { get; set; }
    [Parameter] public int ViewBoxWidth { get; set; }
    [Parameter] public int ViewBoxHeight { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (IconType == WellKnownIconType.Svg && !string.IsNullOrEmpty(IconSvg))
        {
            builder.AddMarkupContent(0,
                $"<svg class=\"button-icon\" width=\"{ViewBoxWidth}\" height=\"{ViewBoxHeight}\" viewBox=\"0 0 {ViewBoxWidth} {ViewBoxHeight}\" style=\"{IconStyle}\">{IconSvg}</svg>");
        }
        else if (IconType == WellKnownIconType.Class && !string.IsNullOrEmpty(IconClass))
        {
            builder.OpenElement(1, "span");
            builder.AddAttribute(2, "class", "button-icon " + IconClass);
            builder.AddAttribute(3, "style", IconStyle);
            builder.AddAttribute(4, "aria-hidden", "true");
            builder.CloseElement();
        }
    }
}
