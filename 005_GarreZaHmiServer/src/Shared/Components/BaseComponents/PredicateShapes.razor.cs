/*
 * Draws an SVG rectangle or ellipse whose fill and stroke follow Value. Each subclass supplies the
 * svg size and an element template with {fill}, {stroke} and {sw} placeholders. BuildRenderTree
 * gets the colours from GetColors, replaces the placeholders and wraps the element in an svg of
 * that size. Rules are tried in list order, so the first matching predicate wins.
 */
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace GarreZa.Hmi.Server.Shared.Components.BaseComponents;

/// <summary>
/// An SVG shape coloured by its value: the first predicate that holds for Value gives the fill
/// (first colour) and the stroke (second colour); if none holds the default colours apply.
/// </summary>
public abstract class PredicateShapeBase<T> : Microsoft.AspNetCore.Components.ComponentBase
{
    [Parameter] public T? Value { get; set; }
    [Parameter] public List<(Func<T, bool> predicate, string[] colors)> PredicateToColors { get; set; } = [];
    [Parameter] public int StrokeWidth { get; set; }
    [Parameter] public string? DefaultColor { get; set; }
    [Parameter] public string? DefaultStrokeColor { get; set; }

    protected abstract (int Width, int Height, string Element) Shape { get; }

    protected (string Fill, string Stroke) GetColors()
    {
        foreach (var (predicate, colors) in PredicateToColors)
        {
            // A null Value matches no rule and always ends at the default colours.
            if (Value is not null && predicate(Value))
            {
                // A colour array shorter than two gives none for each missing entry; for example,
                // ["red"] gives fill red and stroke none.
                return (colors.ElementAtOrDefault(0) ?? "none", colors.ElementAtOrDefault(1) ?? "none");
            }
        }
        // A null or empty default also becomes none, which leaves that part unpainted.
        return (string.IsNullOrEmpty(DefaultColor) ? "none" : DefaultColor, string.IsNullOrEmpty(DefaultStrokeColor) ? "none" : DefaultStrokeColor);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        var (width, height, element) = Shape;
        var (fill, stroke) = GetColors();
        // The placeholders are replaced as plain text. The subclasses' interpolated templates
        // write {{fill}}, which keeps the literal {fill} in the template for this step.
        builder.AddMarkupContent(0, string.Format(CultureInfo.InvariantCulture,
            "<svg width=\"{0}\" height=\"{1}\">{2}</svg>", width, height,
            element.Replace("{fill}", fill).Replace("{stroke}", stroke).Replace("{sw}", StrokeWidth.ToString(CultureInfo.InvariantCulture))));
    }
}

public class Rectangle<T> : PredicateShapeBase<T>
{
    [Parameter] public int Width { get; set; }
    [Parameter] public int Height { get; set; }

    protected override (int Width, int Height, string Element) Shape =>
        (Width, Height, $"<rect width=\"{Width}\" height=\"{Height}\" fill=\"{{fill}}\" stroke=\"{{stroke}}\" stroke-width=\"{{sw}}\"/>");
}

public class Ellipse<T> : PredicateShapeBase<T>
{
    [Parameter] public int RadiusX { get; set; }
    [Parameter] public int RadiusY { get; set; }

    /// <summary>
    /// The ellipse is centred in a box twice its radii; for example, radii 10 and 5 give a 20 by 10
    /// svg with the centre at (10, 5).
    /// </summary>
    protected override (int Width, int Height, string Element) Shape =>
        (2 * RadiusX, 2 * RadiusY, $"<ellipse cx=\"{RadiusX}\" cy=\"{RadiusY}\" rx=\"{RadiusX}\" ry=\"{RadiusY}\" fill=\"{{fill}}\" stroke=\"{{stroke}}\" stroke-width=\"{{sw}}\"/>");
}
