/*
 * Draws a round knob turned to 45 degrees when State is true and to -45 degrees when it is false,
 * with OnText or OffText beside it. A click does not change State. It asks the parent through
 * CallBack for the opposite value, so the knob only turns once the parent passes the new State
 * back.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace GarreZa.Hmi.Server.Shared.Components.BaseComponents;

/// <summary>A two-position rotary knob; a click asks for the other position.</summary>
public class RotarySwitchComponent : ComponentBase
{
    [Parameter] public bool State { get; set; }
    [Parameter] public string? OnText { get; set; }
    [Parameter] public string? OffText { get; set; }
    [Parameter] public EventCallback<bool> CallBack { get; set; }

    private async Task Turn()
    {
        // When Disabled is set, a click raises nothing; the disabled class only changes the look.
        if (!Disabled)
        {
            await CallBack.InvokeAsync(!State);
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddMultipleAttributes(1, GetContainerAttributes());
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "id", Id);
        // The disabled class is appended, with its leading space, only when Disabled is set.
        builder.AddAttribute(4, "class", "rotary-switch " + ControlClass + (Disabled ? " disabled" : ""));
        builder.AddAttribute(5, "style", $"{DimensionStyle} {ControlStyle} border-radius: 50%; cursor: pointer;".Trim());
        builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Turn));
        builder.AddMarkupContent(7, $"<div class=\"rotary-switch-knob\" style=\"transform: rotate({(State ? 45 : -45)}deg);\"></div>");
        builder.CloseElement();
        builder.OpenElement(8, "span");
        builder.AddAttribute(9, "class", "rotary-switch-label");
        // The label follows the same State as the knob angle, so the text and the position always
        // agree.
        builder.AddContent(10, State ? OnText : OffText);
        builder.CloseElement();
        builder.CloseElement();
    }
}
