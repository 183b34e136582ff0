/*
 * Renders a full-width button that opens or closes a SequenceControlComponent shown below it.
 * Clicking the button flips a private flag, and the panel is built only while that flag is set.
 * The panel receives this component's Id and SequenceId unchanged, and the button's tooltip text
 * comes from the injected localizer.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using GarreZa.Hmi.Plugin.Model.WellKnown;
using GarreZa.Hmi.Server.Shared.Resources;
using GarreZa.Hmi.Server.Shared.Components.BaseComponents;
using GarreZa.Hmi.Server.VelreNia.Sequence.Model.Ids;
using GarreZa.Hmi.Server.VelreNia.Shared.WellKnownTypes;
using GarreZa.Hmi.Server.VelreNia.Shared.WellKnownConstants;
using Microsoft.Extensions.Localization;

namespace GarreZa.Hmi.Server.VelreNia.Sequence.Components
{
  public class SequenceDropDownComponent : ComponentBase
  {
    // Services
    [Inject] private IStringLocalizer<HmiResource> _localizer { get; set; } = default!;

    // Parameters
    [Parameter] public string? Id { get; set; }
    [Parameter] public SequenceId SequenceId { get; set; } = default!;

    // Variables
    private bool _showContent = false;
    private WellKnownContentFlexDirection contentFlexDirection = WellKnownContentFlexDirection.Row;

    /// <summary>
    /// Flips the flag rather than setting it, so a second click hides the panel again. The
    /// EventCallback targets this component, so Blazor re-renders it after the handler runs.
    /// </summary>
    private void ShowContent()
    {
      _showContent = !_showContent;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
      // The sequence numbers are fixed literals, which Blazor's diff uses to match frames across
      // renders. When you add attributes, keep each number unique and in ascending order.
      builder.OpenElement(0, "div");
      builder.AddAttribute(1, "class", "row p-0 element-container-margin");
      builder.OpenComponent<ButtonComponent>(2);
      builder.AddAttribute(3, "Id", WellKnownElementIds.SequenceDropDownComponent_SequenceControlPanelButtonId);
      builder.AddAttribute(4, "Width", 100);
      builder.AddAttribute(5, "WidthUnit", WellKnownLengthUnits.Percentage);
      builder.AddAttribute(6, "Height", WellKnownStyleConstants.LargeElementHeight);
      builder.AddAttribute(7, "Padding", 8);
      builder.AddAttribute(8, "Tooltip", _localizer["SequenceControlPanel"].Value);
      builder.AddAttribute(9, "TooltipPosition", WellKnownTooltipPosition.Bottom);
      builder.AddAttribute(10, "BorderWidth", 1);
      builder.AddAttribute(11, "BorderStyle", "solid");
      builder.AddAttribute(12, "BorderColor", "#000");
      builder.AddAttribute(13, "Color", "#000");
      builder.AddAttribute(14, "BackgroundColor", "#FFF");
      builder.AddAttribute(15, "Click", EventCallback.Factory.Create(this, ShowContent));
      builder.AddAttribute(16, "IconClass", "cogIcon iconSizeExtraSmall iconDark");
      builder.AddAttribute(17, "ContentFlexDirection", contentFlexDirection);
      builder.CloseComponent();
      builder.CloseElement();

      // When the flag is false, the child's frames are absent, so Blazor removes the
      // SequenceControlComponent instance. Showing it again creates a fresh one without its
      // earlier state.
      if (_showContent)
      {
        builder.OpenComponent<SequenceControlComponent>(18);
        builder.AddAttribute(19, "Id", Id);
        builder.AddAttribute(20, "SequenceId", SequenceId);
        builder.CloseComponent();
      }
    }
  }
}
