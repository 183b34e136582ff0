/*
 * A two-state checkbox with a text label beside it that shows CheckedText or UncheckedText for the
 * current Value. The RadzenCheckBox writes each new value back into Value so the label follows. It
 * also raises CheckedChanged with a ComponentEventInfo that carries this component's id and the
 * switch event type.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen.Blazor;
using GarreZa.Hmi.Server.VelreNia.Shared.Component;
using GarreZa.Hmi.Server.VelreNia.Shared.Component.Ids;
using GarreZa.Hmi.Server.VelreNia.Shared.Component.Types;

namespace GarreZa.Hmi.Server.Shared.Components.BaseComponents;

public class CheckboxComponent : ComponentWithLabelBase
{
    private const string defaultValueText = "";

    /// <summary>
    /// new() on a bool gives false, so the box starts unchecked when no Value is passed.
    /// </summary>
    [Parameter] public bool Value { get; set; } = new();

    [Parameter] public string? CheckedText { get; set; }

    [Parameter] public string? UncheckedText { get; set; }

    [Parameter] public EventCallback<(ComponentEventInfo Context, bool Value)> CheckedChanged { get; set; }

    private async Task OnValueChanged(bool value)
    {
        // A fresh context is built on each change. When CheckedChanged has no delegate, the invoke
        // does nothing.
        ComponentEventInfo context = new ComponentEventInfo()
        {
            ComponentId = ComponentId,
            Type = EventType.SwitchChange,
            ButtonType = HmiElementType.Switch
        };

        await CheckedChanged.InvokeAsync((context, value));
    }

    private string GetSateText()
    {
        // Null texts become the empty string. For example, Value true with CheckedText null shows
        // an empty label.
        return !Value ? UncheckedText ?? defaultValueText : CheckedText ?? defaultValueText;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        var checkBoxWithLabelStyle = "width: auto;";

        builder.OpenElement(0, "div");
        builder.AddMultipleAttributes(1, GetContainerAttributes());

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "checkbox-container");

        builder.OpenElement(4, "div");
        builder.OpenComponent<RadzenCheckBox<bool>>(5);
        builder.AddAttribute(6, "id", Id);
        builder.AddAttribute(7, "class", "checkbox-theme " + ControlClass);
        builder.AddAttribute(8, "Style", DimensionStyle + " " + ControlStyle);
        // With TriState off, the box only toggles between true and false, matching the bool type.
        builder.AddAttribute(9, "TriState", false);
        builder.AddAttribute(10, "Change", EventCallback.Factory.Create<bool>(this, OnValueChanged));
        builder.AddAttribute(11, "Disabled", Disabled);
        builder.AddAttribute(12, "Value", Value);
        // The new value is written back into Value, and the callback re-renders this component.
        // GetSateText then shows the matching text even when the parent does not rebind Value.
        builder.AddAttribute(13, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => Value = value));
        builder.AddAttribute(14, "ValueExpression", (Expression<Func<bool>>)(() => Value));
        builder.CloseComponent();
        builder.CloseElement();

        // A fixed 5px spacer between the box and its label.
        builder.AddMarkupContent(15, "<div style=\"width: 5px; height: auto;\"></div>");

        builder.OpenElement(16, "div");
        builder.OpenComponent<RadzenLabel>(17);
        builder.AddAttribute(18, "class", "checkbox-theme " + ControlClass + " " + LabelClass);
        builder.AddAttribute(19, "Style", $"{checkBoxWithLabelStyle} {ControlStyle} {ControlWithLabelStyle}");
        builder.AddAttribute(20, "ChildContent", (RenderFragment)(labelBuilder => labelBuilder.AddContent(21, GetSateText())));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }
}
