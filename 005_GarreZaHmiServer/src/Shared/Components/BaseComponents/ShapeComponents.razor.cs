/*
 * Renders a filled shape as a div inside a container div. The base class builds all the markup,
 * and each subclass only supplies a CSS fragment that cuts the outline: none for a rectangle, full
 * rounding for an ellipse, and a clip path for a triangle or a hexagon.
 */
using Microsoft.AspNetCore.Components.Rendering;

namespace GarreZa.Hmi.Server.Shared.Components.BaseComponents;

/// <summary>A filled shape of the given size; each kind cuts its outline with CSS.</summary>
public abstract class ShapeComponentBase : ComponentBase
{
    protected abstract string ShapeStyle { get; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddMultipleAttributes(1, GetContainerAttributes());
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "id", Id);
        builder.AddAttribute(4, "class", ("shape " + ControlClass).Trim());
        // ShapeStyle comes last in the inline style, so its border-radius or clip-path overrides
        // the same property set in ControlStyle.
        builder.AddAttribute(5, "style", $"{DimensionStyle} {ControlStyle} {ShapeStyle}".Trim());
        builder.CloseElement();
        builder.CloseElement();
    }
}

public class RectangleComponent : ShapeComponentBase
{
    protected override string ShapeStyle => string.Empty;
}

public class EllipseComponent : ShapeComponentBase
{
    protected override string ShapeStyle => "border-radius: 50%;";
}

public class TriangleComponent : ShapeComponentBase
{
    /// <summary>
    /// The points are percentages of the box, so at any size the apex is at the top centre and the
    /// base spans the bottom edge.
    /// </summary>
    protected override string ShapeStyle => "clip-path: polygon(50% 0%, 100% 100%, 0% 100%);";
}

public class HexagonComponent : ShapeComponentBase
{
    /// <summary>
    /// The top and bottom edges run from 25% to 75% of the width, and the side points sit at half
    /// height.
    /// </summary>
    protected override string ShapeStyle => "clip-path: polygon(25% 0%, 75% 0%, 100% 50%, 75% 100%, 25% 100%, 0% 50%);";
}
