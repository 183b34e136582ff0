/*
 * Wraps a Radzen switch and a text span in a container div. When the user toggles the switch,
 * OnChange stores the new value in State. It then raises ValueChanged with a ComponentEventInfo
 * and the new value; the ComponentEventInfo carries ComponentId, a SwitchChange event type and a
 * Switch element type. The span shows OnText or OffText for the current State.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen.Blazor;
using GarreZa.Hmi.Server.VelreNia.Shared.Component;
using GarreZa.Hmi.Server.VelreNia.Shared.Component.Types;

namespace GarreZa.Hmi.Server.Shared.Components.BaseComponents;

/// <summary>An on/off switch with the text of its state; a toggle is reported as a switch change.</summary>
public class SwitchComponent : ComponentWithLabelBase
{
    [Parameter] public bool State { get; set; }
    [Parameter] public string? OnText { get; set; }
    [Parameter] public string? OffText { get; set; }
    [Parameter] public EventCallback<(ComponentEventInfo Context, bool Value)> ValueChanged { get; set; }

    private async Task OnChange(bool value)
    {
        // State is set here before the callback, so the label text matches the switch at once even
        // if the parent sends nothing back. A later parent render that passes State replaces this
        // value.
        State = value;
        // A new event info is built for every toggle, so subscribers never share one instance
        // between events.
        var context = new ComponentEventInfo { ComponentId = ComponentId, Type = EventType.SwitchChange, ButtonType = HmiElementType.Switch };
        await ValueChanged.InvokeAsync((context, value));
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddMultipleAttributes(1, GetContainerAttributes());
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "switch-container");
        builder.OpenComponent<RadzenSwitch>(4);
        builder.AddAttribute(5, "id", Id);
        builder.AddAttribute(6, "class", "switch-theme " + ControlClass);
        builder.AddAttribute(7, "Style", $"{DimensionStyle} {ControlStyle}".Trim());
        builder.AddAttribute(8, "Value", State);
        builder.AddAttribute(9, "Disabled", Disabled);
        // Radzen calls Change with the switch's new value, which OnChange forwards unchanged.
        builder.AddAttribute(10, "Change", EventCallback.Factory.Create<bool>(this, OnChange));
        builder.CloseComponent();
        builder.OpenElement(11, "span");
        builder.AddAttribute(12, "class", "switch-label " + LabelClass);
        builder.AddAttribute(13, "style", ControlWithLabelStyle);
        // The text reflects State at render time, so after a toggle it follows the value stored in
        // OnChange.
        builder.AddContent(14, State ? OnText : OffText);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
