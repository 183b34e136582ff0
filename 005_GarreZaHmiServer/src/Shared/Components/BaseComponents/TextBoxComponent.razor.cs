/*
 * Renders a text input inside a container div and reports each change the browser commits as
 * TextBoxEventArgs carrying ComponentId and the new text. Because it listens to onchange, typing
 * alone raises nothing; the event comes when the field loses focus or Enter is pressed.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using GarreZa.Hmi.Server.VelreNia.Shared.Component.CustomArgs;

namespace GarreZa.Hmi.Server.Shared.Components.BaseComponents;

/// <summary>A text input; a committed change is reported with the component's id.</summary>
public class TextBoxComponent : ComponentWithLabelBase
{
    [Parameter] public string? Text { get; set; }
    [Parameter] public EventCallback<TextBoxEventArgs> OnTextChanged { get; set; }

    private async Task OnChange(ChangeEventArgs e)
    {
        // A null value becomes an empty string, so subscribers never receive null text. Text is
        // updated before the callback, so the next render keeps the typed value.
        Text = e.Value?.ToString() ?? string.Empty;
        await OnTextChanged.InvokeAsync(new TextBoxEventArgs(ComponentId, Text));
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddMultipleAttributes(1, GetContainerAttributes());
        builder.OpenElement(2, "input");
        builder.AddAttribute(3, "id", Id);
        builder.AddAttribute(4, "type", "text");
        builder.AddAttribute(5, "class", "textbox-theme " + ControlClass);
        builder.AddAttribute(6, "style", $"{DimensionStyle} {ControlStyle} {ControlWithLabelStyle}".Trim());
        builder.AddAttribute(7, "value", Text);
        builder.AddAttribute(8, "disabled", Disabled);
        // Unlike disabled, readonly still lets the field take focus and its text be selected.
        builder.AddAttribute(9, "readonly", ReadOnly);
        builder.AddAttribute(10, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnChange));
        builder.CloseElement();
        builder.CloseElement();
    }
}
