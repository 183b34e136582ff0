/*
 * Adds label font, style and class parameters to ComponentBase. Derived components append
 * LabelClass and ControlWithLabelStyle to their label element, and the class renders nothing
 * itself.
 */
using GarreZa.Hmi.Server.VelreNia.Helpers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Serilog;

namespace GarreZa.Hmi.Server.Shared.Components.BaseComponents;

public class ComponentWithLabelBase : ComponentBase
{
    [Parameter]
    public int FontSize { get; set; }

    [Parameter]
    public string FontFamily { get; set; }

    [Parameter]
    public string LabelStyleString { get; set; }
    [Parameter]
    public string LabelClassString { get; set; }

    /// <summary>
    /// A null or empty LabelClassString becomes empty.
    /// </summary>
    protected string LabelClass => !string.IsNullOrEmpty(LabelClassString) ? LabelClassString : string.Empty;

    protected string ControlWithLabelStyle => HtmlStyleHelper.GetControlWithLabelStyle(FontSize, FontFamily, LabelStyleString);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
    }

}
