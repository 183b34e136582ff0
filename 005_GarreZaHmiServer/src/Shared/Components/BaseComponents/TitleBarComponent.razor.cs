/*
 * Renders a headline as a LabelComponent inside a div carrying the inherited ControlClass. The
 * text is looked up in the HmiResource strings under TitleResourceKey. A null or empty key gives
 * empty text without any lookup.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using GarreZa.Hmi.Server.Shared.Resources;

namespace GarreZa.Hmi.Server.Shared.Components.BaseComponents;

/// <summary>A page headline: the localized text of the resource key. No key shows no text.</summary>
public class TitleBarComponent : ComponentBase
{
    [Inject] private IStringLocalizer<HmiResource> _localizer { get; set; } = null!;

    [Parameter] public string? TitleResourceKey { get; set; }
    [Parameter] public string? TitleClassString { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", ControlClass);
        builder.OpenComponent<LabelComponent>(2);
        // The Id is handed to the inner label, so it ends up on the label element and not on the
        // outer div.
        builder.AddAttribute(3, "Id", Id);
        // The localizer is queried on every render, so the text follows the current culture.
        builder.AddAttribute(4, "Text", string.IsNullOrEmpty(TitleResourceKey) ? string.Empty : _localizer[TitleResourceKey].Value);
        builder.AddAttribute(5, "ClassString", TitleClassString);
        // The same value -1 goes to Margin, Padding, BorderWidth and OutlineWidth of the inner
        // label.
        builder.AddAttribute(6, "Margin", -1);
        builder.AddAttribute(7, "Padding", -1);
        builder.AddAttribute(8, "BorderWidth", -1);
        builder.AddAttribute(9, "OutlineWidth", -1);
        builder.CloseComponent();
        builder.CloseElement();
    }
}
