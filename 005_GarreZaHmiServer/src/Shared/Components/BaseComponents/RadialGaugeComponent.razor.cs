/*
 * Wraps a Radzen radial gauge in a container div. The gauge holds one scale from MinValue to
 * MaxValue. That scale holds one pointer at CurrentValue, followed by one coloured range for each
 * entry of Ranges. The nesting is built through render fragments: the gauge's ChildContent builds
 * the scale, and the scale's ChildContent builds the pointer and the ranges. GaugeRange carries
 * one range's bounds and fill colour.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen.Blazor;

namespace GarreZa.Hmi.Server.Shared.Components.BaseComponents;

/// <summary>A coloured part of a gauge scale.</summary>
public record GaugeRange(double From, double To, string Color);

/// <summary>A round gauge with one pointer on a scale from MinValue to MaxValue.</summary>
public class RadialGaugeComponent : ComponentBase
{
    [Parameter] public double MinValue { get; set; }
    /// <summary>
    /// MinValue defaults to 0, so a gauge without parameters spans 0 to 100.
    /// </summary>
    [Parameter] public double MaxValue { get; set; } = 100;
    [Parameter] public double CurrentValue { get; set; }
    [Parameter] public bool ShowValue { get; set; } = true;
    [Parameter] public string? MeasuringUnit { get; set; }
    [Parameter] public GaugeTickPosition TickPosition { get; set; } = GaugeTickPosition.Outside;
    [Parameter] public IEnumerable<GaugeRange> Ranges { get; set; } = [];

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddMultipleAttributes(1, GetContainerAttributes());
        builder.OpenComponent<RadzenRadialGauge>(2);
        builder.AddAttribute(3, "id", Id);
        builder.AddAttribute(4, "Style", $"{DimensionStyle} {ControlStyle}".Trim());
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(gauge =>
        {
            gauge.OpenComponent<RadzenRadialGaugeScale>(6);
            gauge.AddAttribute(7, "Min", MinValue);
            gauge.AddAttribute(8, "Max", MaxValue);
            gauge.AddAttribute(9, "TickPosition", TickPosition);
            // The scale's stroke takes the inherited Color member.
            gauge.AddAttribute(10, "Stroke", Color);
            gauge.AddAttribute(11, "ChildContent", (RenderFragment)(scale =>
            {
                scale.OpenComponent<RadzenRadialGaugeScalePointer>(12);
                scale.AddAttribute(13, "Value", CurrentValue);
                scale.AddAttribute(14, "ShowValue", ShowValue);
                // {0} is replaced by the pointer value. With MeasuringUnit "bar", 4.2 shows as
                // "4.2 bar"; without a unit a trailing space remains.
                scale.AddAttribute(15, "FormatString", "{0} " + MeasuringUnit);
                scale.CloseComponent();
                // Each range becomes its own scale range with From, To and Color passed unchanged.
                // An empty Ranges adds none, leaving only the pointer on the scale.
                foreach (var range in Ranges)
                {
                    scale.OpenComponent<RadzenRadialGaugeScaleRange>(16);
                    scale.AddAttribute(17, "From", range.From);
                    scale.AddAttribute(18, "To", range.To);
                    scale.AddAttribute(19, "Fill", range.Color);
                    scale.CloseComponent();
                }
            }));
            gauge.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }
}
