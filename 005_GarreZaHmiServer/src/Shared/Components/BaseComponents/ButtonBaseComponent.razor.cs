/*
 * Renders a button as an outer wrapper div holding a RadzenButton. The wrapper takes its position
 * and style from GetContainerAttributes and handles mouse down, up and leave. The button takes its
 * theme class, size and control style, routes clicks to the abstract OnClick that derived classes
 * implement, and opens or closes a tooltip on hover. The button's content is an icon on the left
 * or right, an optional text block and an optional extra fragment. _isPressed is set on mouse down
 * and cleared on mouse up. Leaving the wrapper therefore raises a MouseUp only when a press is
 * still open.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;
using Radzen;
using Radzen.Blazor;
using Serilog;
using GarreZa.Hmi.Server.VelreNia.Helpers;
using GarreZa.Hmi.Server.VelreNia.Shared.Component.CustomArgs;
using GarreZa.Hmi.Server.VelreNia.Shared.Component.Ids;
using GarreZa.Hmi.Server.VelreNia.Shared.Component.Types;
using GarreZa.Hmi.Server.VelreNia.Shared.Model;
using GarreZa.Hmi.Server.VelreNia.Shared.WellKnownTypes;

namespace GarreZa.Hmi.Server.Shared.Components.BaseComponents;

public abstract class ButtonBaseComponent : ComponentBase
{
    [Parameter] public string Content { get; set; }

    [Inject] private TooltipService _tooltipService { get; set; }

    [Parameter] public string IconClass { get; set; } = null;
    [Parameter] public WellKnownContentFlexDirection ContentFlexDirection { get; set; }

    [Parameter] public string? ContentStyleString { get; set; } = null;
    [Parameter] public string? ContentClassString { get; set; } = null;

    [Parameter] public string? Tooltip { get; set; } = null;

    /// <summary>
    /// A tooltip is used only when the service was injected and Tooltip has text. Both MouseEnter
    /// and MouseLeave(ElementReference) check this, so Close is never called for a tooltip that was
    /// never opened.
    /// </summary>
    private bool _isToolTipApplicable => _tooltipService != null && !string.IsNullOrEmpty(Tooltip);

    [Parameter] public WellKnownIconPosition IconPosition { get; set; } = WellKnownIconPosition.Left;
    [Parameter] public WellKnownIconType IconType { get; set; }
    [Parameter] public string? IconSvg { get; set; } = null;
 
    [Parameter] public int ViewBoxWidth { get; set; }
    [Parameter] public int ViewBoxHeight { get; set; }
 
    [Parameter] public int IconMargin { get; set; } = 2;  

    [Parameter] public bool ShowAdditionalContent { get; set; } = false;

    [Parameter] public RenderFragment AdditionalContent { get; set; } = null;

    [Parameter] public EventCallback<ButtonEventArgs> MouseDown { get; set; }

    [Parameter] public EventCallback<ButtonEventArgs> MouseUp { get; set; }

    [Parameter] public bool Visible { get; set; } = true;

    [Parameter] public HmiElementType ButtonType { get; set; }

    /// <summary>
    /// Each instance gets its own id from a new Guid. The id goes into every ButtonEventArgs raised
    /// here, so one handler can tell several buttons apart.
    /// </summary>
    public ComponentId ComponentId { get; set; } = new ComponentId(Guid.NewGuid());

    /// <summary>
    /// Set by MouseDownClick and cleared by MouseUpClick or the wrapper's parameterless MouseLeave.
    /// Its only job is to decide whether a wrapper leave must raise a MouseUp.
    /// </summary>
    private bool _isPressed;

    [Parameter] public WellKnownTooltipPosition TooltipPosition { get; set; } = WellKnownTooltipPosition.Right;

    private void MouseEnter(ElementReference elementReference)
    {
        if (_isToolTipApplicable)
        {
            // Duration is left null, so the tooltip is closed through MouseLeave(ElementReference)
            // calling CloseTooltip.
            var options = new TooltipOptions()
            {
                Position = TooltipPosition.MapToRadzen(),
                Duration = null
            };
            ShowTooltip(elementReference, options);
        }
    }

    private void ShowTooltip(ElementReference elementReference, TooltipOptions options)
    {
        // The tooltip is anchored to the element reference that RadzenButton passes with its
        // MouseEnter event.
        _tooltipService.Open(elementReference, Tooltip, options);
    }

    private void CloseTooltip()
    {
        _tooltipService.Close();
    }

    /// <summary>
    /// A null from the helper becomes an empty string, so the style attribute never receives null.
    /// </summary>
    private string ButtonContainerStyle => HtmlStyleHelper.GetButtonContainerStyle(ContentFlexDirection) ?? "";
 
    private string IconStyle => HtmlStyleHelper.GetButtonIconTextMargin(ContentFlexDirection, IconPosition, IconMargin);

    protected abstract Task OnClick();

    private async Task MouseDownClick(MouseEventArgs e)
    {
        // The flag is set before the host's callback runs, so a leave that happens while the
        // callback is still awaited still counts as a press.
        _isPressed = true;
        if (MouseDown.HasDelegate)
        {
            await MouseDown.InvokeAsync(new ButtonEventArgs(
                e,
                ComponentId,
                EventType.MouseDown,
                ButtonType
                ));
        }

    }

    /// <summary>
    /// Clearing the flag means a later leave from the wrapper raises no second MouseUp for the same
    /// press.
    /// </summary>
    private async Task MouseUpClick(MouseEventArgs e)
    {
        _isPressed = false;
        if (MouseUp.HasDelegate)
        {
            await MouseUp.InvokeAsync(new ButtonEventArgs(
                e,
                ComponentId,
                EventType.MouseUp,
                ButtonType
                ));
        }

    }
    private void MouseLeave(ElementReference elementReference)
    {
        if (_isToolTipApplicable)
        {
            CloseTooltip();
        }
    }

    /// <summary>
    /// Leaving the wrapper during a press raises MouseUp with default mouse args. A press dragged
    /// off the button still ends with a release for the host.
    /// </summary>
    private async Task MouseLeave()
    {
        // An ordinary hover out, with no button held, raises nothing.
        if (!_isPressed)
        {
            return;
        }
        _isPressed = false;
        if (MouseUp.HasDelegate)
        {
            // Example: the user presses, drags off and releases outside. The wrapper never sees
            // that release, so this synthetic MouseUp, with default mouse args, is the one the
            // host gets.
            await MouseUp.InvokeAsync(new ButtonEventArgs(
                new MouseEventArgs(),
                ComponentId,
                EventType.MouseUp,
                ButtonType
                ));
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The dimension style comes first and the theme base style follows. ControlStyle is
        // appended after both further down.
        var buttonBaseStyle = DimensionStyle + HtmlStyleHelper.GetButtonBaseStyle();

        builder.OpenElement(0, "div");
        builder.AddMultipleAttributes(1, GetContainerAttributes());
        // The down and up handlers sit on the wrapper rather than on the RadzenButton. This lets
        // the wrapper's leave event pair with them.
        builder.AddAttribute(2, "onmousedown", EventCallback.Factory.Create<MouseEventArgs>(this, MouseDownClick));
        builder.AddAttribute(3, "onmouseup", EventCallback.Factory.Create<MouseEventArgs>(this, MouseUpClick));
        // The lambda selects the parameterless MouseLeave overload, not the tooltip one.
        builder.AddAttribute(4, "onmouseleave", EventCallback.Factory.Create<EventArgs>(this, () => MouseLeave()));

        builder.OpenComponent<RadzenButton>(5);
        builder.AddAttribute(6, "id", Id);
        builder.AddAttribute(7, "Class", "button-theme " + ControlClass);
        builder.AddAttribute(8, "Style", buttonBaseStyle + " " + ControlStyle);
        builder.AddAttribute(9, "Visible", Visible);
        builder.AddAttribute(10, "Disabled", Disabled);
        // The click's MouseEventArgs are dropped because OnClick takes no arguments.
        builder.AddAttribute(11, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));
        builder.AddAttribute(12, "MouseEnter", EventCallback.Factory.Create<ElementReference>(this, args => MouseEnter(args)));
        builder.AddAttribute(13, "MouseLeave", EventCallback.Factory.Create<ElementReference>(this, args => MouseLeave(args)));
        builder.AddAttribute(14, "ChildContent", (RenderFragment)(childBuilder =>
        {
            childBuilder.OpenElement(15, "div");
            childBuilder.AddAttribute(16, "class", "button-container");
            childBuilder.AddAttribute(17, "style", ButtonContainerStyle ?? "");

            // The icon comes before the text only for Left and after it only for Right. Any other
            // IconPosition value renders no icon.
            if (IconPosition == WellKnownIconPosition.Left)
            {
                childBuilder.OpenComponent<IconComponent>(18);
                childBuilder.AddAttribute(19, "IconType", IconType);
                childBuilder.AddAttribute(20, "IconSvg", IconSvg);
                childBuilder.AddAttribute(21, "IconClass", IconClass);
                childBuilder.AddAttribute(22, "IconStyle", IconStyle);
                childBuilder.AddAttribute(23, "IconMargin", IconMargin);
                childBuilder.AddAttribute(24, "ViewBoxWidth", ViewBoxWidth);
                childBuilder.AddAttribute(25, "ViewBoxHeight", ViewBoxHeight);
                childBuilder.CloseComponent();
            }

            if (!string.IsNullOrEmpty(Content))
            {
                childBuilder.OpenElement(26, "div");
                childBuilder.AddAttribute(27, "class", "flex-fill button-content-text-container");
                childBuilder.OpenElement(28, "span");
                childBuilder.AddAttribute(29, "class", !string.IsNullOrEmpty(ContentClassString) ? ContentClassString : "");
                childBuilder.AddAttribute(30, "style", !string.IsNullOrEmpty(ContentStyleString) ? ContentStyleString : "");
                // Content is inserted as markup, so HTML tags in it are rendered rather than shown
                // as text.
                childBuilder.AddContent(31, (MarkupString)Content);
                childBuilder.CloseElement();
                childBuilder.CloseElement();
            }

            if (IconPosition == WellKnownIconPosition.Right)
            {
                // The right-hand icon has its own sequence numbers, distinct from the left branch.
                // This keeps Blazor's diffing from treating the two positions as the same node.
                childBuilder.OpenComponent<IconComponent>(32);
                childBuilder.AddAttribute(33, "IconType", IconType);
                childBuilder.AddAttribute(34, "IconSvg", IconSvg);
                childBuilder.AddAttribute(35, "IconClass", IconClass);
                childBuilder.AddAttribute(36, "IconStyle", IconStyle);
                childBuilder.AddAttribute(37, "IconMargin", IconMargin);
                childBuilder.AddAttribute(38, "ViewBoxWidth", ViewBoxWidth);
                childBuilder.AddAttribute(39, "ViewBoxHeight", ViewBoxHeight);
                childBuilder.CloseComponent();
            }

            // The container closes here, so the additional content is placed after the flex
            // container but still inside the button.
            childBuilder.CloseElement();

            if (ShowAdditionalContent)
            {
                childBuilder.OpenElement(40, "div");
                childBuilder.AddAttribute(41, "class", "button-additional-content");
                childBuilder.AddContent(42, AdditionalContent);
                childBuilder.CloseElement();
            }
        }));
        builder.CloseComponent();

        builder.CloseElement();
    }

}
