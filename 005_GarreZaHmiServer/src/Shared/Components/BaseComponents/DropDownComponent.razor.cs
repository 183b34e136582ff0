/*
 * Renders a select element listing the entries of Values and reports the entry the user picks.
 * Each option's value is the entry's position in Values. Select turns the browser's string back
 * into an entry by that position, stores it in SelectedValue and raises OnChange with it.
 * Rendering marks as selected every option whose entry equals SelectedValue.
 */
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace GarreZa.Hmi.Server.Shared.Components.BaseComponents;

/// <summary>
/// A selection among Values. Each entry shows the property path DisplayProperty read from it
/// ("processValue.Name"), or the entry itself without one; picking an entry raises OnChange with it.
/// </summary>
public class DropDownComponent : ComponentBase
{
    [Parameter] public object? SelectedValue { get; set; }
    [Parameter] public IEnumerable<object> Values { get; set; } = [];
    [Parameter] public string? DisplayProperty { get; set; }
    [Parameter] public EventCallback<object> OnChange { get; set; }

    private async Task Select(ChangeEventArgs e)
    {
        // The option value is a position string. Text that does not parse, or a position outside 0
        // to Count minus 1, is ignored and raises nothing.
        if (int.TryParse(e.Value?.ToString(), out var index) && index >= 0 && index < Values.Count())
        {
            SelectedValue = Values.ElementAt(index);
            await OnChange.InvokeAsync(SelectedValue);
        }
    }

    internal string GetDisplayText(object? item)
    {
        // Each dot-separated name reads one property level: with "processValue.Name" the entry's
        // processValue is read, then its Name. An unknown name or a null on the way leaves null,
        // which gives empty text. Without DisplayProperty the loop does not run and the entry
        // itself is converted.
        foreach (var name in (DisplayProperty ?? string.Empty).Split('.', StringSplitOptions.RemoveEmptyEntries))
        {
            item = item?.GetType().GetProperty(name)?.GetValue(item);
        }
        return Convert.ToString(item, CultureInfo.CurrentCulture) ?? string.Empty;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddMultipleAttributes(1, GetContainerAttributes());
        builder.OpenElement(2, "select");
        builder.AddAttribute(3, "id", Id);
        builder.AddAttribute(4, "class", "dropdown-theme " + ControlClass);
        builder.AddAttribute(5, "style", $"{DimensionStyle} {ControlStyle}".Trim());
        builder.AddAttribute(6, "disabled", Disabled);
        builder.AddAttribute(7, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, Select));
        // The counter follows the enumeration order of Values, which is the same order Select uses
        // with ElementAt to map a chosen option back to its entry.
        var index = 0;
        foreach (var value in Values)
        {
            builder.OpenElement(8, "option");
            builder.AddAttribute(9, "value", index.ToString(CultureInfo.InvariantCulture));
            builder.AddAttribute(10, "selected", Equals(value, SelectedValue));
            builder.AddContent(11, GetDisplayText(value));
            builder.CloseElement();
            index++;
        }
        builder.CloseElement();
        builder.CloseElement();
    }
}
