// Small working replacement for the Blazor Bootstrap component library (not served): a button with
// a colour and size, an icon, a switch and a number input, rendered as plain Bootstrap-classed HTML.
using System.Globalization;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace BlazorBootstrap;

public enum ButtonColor { None, Primary, Secondary, Success, Danger, Warning, Info, Light, Dark, Link }

public enum Size { None, ExtraSmall, Small, Medium, Large, ExtraLarge }

/// <summary>Icon numbers as the pages pick them; the stand-in names no icons.</summary>
public enum IconName { None }

/// <summary>A button: unmatched attributes (style, onclick) go onto the element.</summary>
public class Button : ComponentBase
{
    [Parameter] public ButtonColor Color { get; set; }
    [Parameter] public Size Size { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }
    [Parameter(CaptureUnmatchedValues = true)] public Dictionary<string, object>? Attributes { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        var css = "btn" + (Color == ButtonColor.None ? "" : $" btn-{Color.ToString().ToLowerInvariant()}")
                  + (Size == Size.Large ? " btn-lg" : Size == Size.Small ? " btn-sm" : "");
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "type", "button");
        builder.AddAttribute(2, "class", css);
        builder.AddMultipleAttributes(3, Attributes);
        builder.AddContent(4, ChildContent);
        builder.CloseElement();
    }
}

public class Icon : ComponentBase
{
    [Parameter] public IconName Name { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "i");
        // Writes bi plus icon-{number}. Bootstrap Icons classes are named bi-{icon}, so no glyph
        // from that font appears here, unlike the real component, which emits the named icon's
        // class.
        builder.AddAttribute(1, "class", $"bi icon-{(int)Name}");
        builder.CloseElement();
    }
}

/// <summary>A checkbox styled as a switch that reports each change through ValueChanged.</summary>
public class Switch : ComponentBase
{
    [Parameter] public bool Value { get; set; }
    [Parameter] public string? Label { get; set; }
    [Parameter] public EventCallback<bool> ValueChanged { get; set; }
    [Parameter] public Expression<Func<bool>>? ValueExpression { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "form-check form-switch");
        builder.OpenElement(2, "input");
        builder.AddAttribute(3, "class", "form-check-input");
        builder.AddAttribute(4, "type", "checkbox");
        builder.AddAttribute(5, "checked", Value);
        builder.AddAttribute(6, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => ValueChanged.InvokeAsync(e.Value is true)));
        builder.CloseElement();
        builder.OpenElement(7, "label");
        builder.AddAttribute(8, "class", "form-check-label");
        builder.AddContent(9, Label);
        builder.CloseElement();
        builder.CloseElement();
    }
}

/// <summary>A numeric input bound through Value/ValueChanged; text that does not parse is ignored.</summary>
public class NumberInput<TValue> : ComponentBase
{
    [Parameter] public TValue? Value { get; set; }
    [Parameter] public EventCallback<TValue> ValueChanged { get; set; }
    [Parameter] public Expression<Func<TValue>>? ValueExpression { get; set; }
    [Parameter] public string? Placeholder { get; set; }

    private async Task OnChange(ChangeEventArgs e)
    {
        var type = Nullable.GetUnderlyingType(typeof(TValue)) ?? typeof(TValue);
        try
        {
            var value = (TValue)Convert.ChangeType(e.Value?.ToString() ?? "", type, CultureInfo.InvariantCulture);
            await ValueChanged.InvokeAsync(value);
        }
        catch (FormatException)
        {
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "input");
        builder.AddAttribute(1, "type", "number");
        builder.AddAttribute(2, "class", "form-control");
        builder.AddAttribute(3, "placeholder", Placeholder);
        builder.AddAttribute(4, "value", Convert.ToString(Value, CultureInfo.InvariantCulture));
        builder.AddAttribute(5, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnChange));
        builder.CloseElement();
    }
}
