/*
 * Holds the shared parameters for the HMI components: size, colors, spacing, outline, border, free
 * style and class strings, absolute position and stacking order. Derived components read
 * DimensionStyle, ControlClass and ControlStyle for the inner control, and GetContainerAttributes
 * for the outer wrapper. HtmlStyleHelper produces the style pieces. The class renders nothing
 * itself, so derived classes supply the markup by overriding BuildRenderTree.
 */
using System;
using System.Collections.Generic;
using GarreZa.Hmi.Server.VelreNia.Helpers;
using GarreZa.Hmi.Server.VelreNia.Shared.Component.Ids;
using GarreZa.Hmi.Server.VelreNia.Shared.Component.Types;
using GarreZa.Hmi.Server.VelreNia.Shared.WellKnownTypes;
using Microsoft.AspNetCore.Components;
using Serilog;

namespace GarreZa.Hmi.Server.Shared.Components.BaseComponents;

public class ComponentBase : Microsoft.AspNetCore.Components.ComponentBase
{
    [Parameter]
    public string Id { get; set; } = null;

    [Parameter]
    public int Width { get; set; } = 0;
    [Parameter]
    public int Height { get; set; } = 0;

    [Parameter]
    public WellKnownLengthUnits WidthUnit { get; set; }
    [Parameter]
    public WellKnownLengthUnits HeightUnit { get; set; }

    [Parameter]
    public bool Disabled { get; set; } = false;
    [Parameter]
    public bool ReadOnly { get; set; } = false;

    [Parameter]
    public string Color { get; set; }
    [Parameter]
    public string BackgroundColor { get; set; }

    [Parameter]
    public int Padding { get; set; }
    [Parameter]
    public int Margin { get; set; }

    [Parameter]
    public int OutlineWidth { get; set; }
    [Parameter]
    public string OutlineStyle { get; set; }

    [Parameter]
    public string? OutlineColor { get; set; } = null;

    [Parameter]
    public int BorderWidth { get; set; }
    [Parameter]
    public string BorderStyle { get; set; }
    [Parameter]
    public string BorderColor { get; set; }
   
    [Parameter]
    public string? StyleString { get; set; } = null;

    [Parameter]
    public string? ClassString { get; set; } = null;

    [Parameter]
    public string? ContainerStyleString { get; set; } = null;

    /// <summary>
    /// Each instance defaults to a new Guid unless the parent passes an id.
    /// </summary>
    [Parameter]
    public ComponentId ComponentId { get; set; } = new ComponentId(Guid.NewGuid());

    [Parameter]
    public int? X { get; set; } = null;
    [Parameter]
    public int? Y { get; set; } = null;
    [Parameter]
    public int ZIndex { get; set; } = 0;

    private string _widthStyle => HtmlStyleHelper.GetWidthStyle(Width, WidthUnit);
    private string _heightStyle => HtmlStyleHelper.GetHeightStyle(Height, HeightUnit);
    /// <summary>
    /// The width and height styles are joined with a space even when either of them is empty.
    /// </summary>
    protected string DimensionStyle => _widthStyle + " " + _heightStyle;

    /// <summary>
    /// A null or empty ClassString becomes empty, so it can be appended after a fixed theme class.
    /// </summary>
    protected string ControlClass=>  !string.IsNullOrEmpty(ClassString) ? ClassString : string.Empty;

    protected string ControlStyle => HtmlStyleHelper.GetControlStyle(Color, BackgroundColor,
                                                                                 Padding, Margin,
                                                                                 OutlineWidth, OutlineStyle, OutlineColor,
                                                                                 BorderWidth, BorderStyle, BorderColor,
                                                                                 StyleString);
    protected Dictionary<string,object> GetContainerAttributes()
    {
        Dictionary<string, object> attributeDictionary = new Dictionary<string, object>();
        string positionClass = HtmlStyleHelper.GetPositionClass();
        string positionStyle = HtmlStyleHelper.GetPositionStyle(X, Y); 
        string zIndexStyle = HtmlStyleHelper.GetZIndexStyleString(ZIndex);

        // The pieces join in the order position, z-index, container style. The z-index part is
        // kept only when a position style exists. With position P, z-index Z and container S the
        // result is "P Z S". With no position it is " S", with a leading space, or empty when S is
        // empty too.
        string style = (string.IsNullOrEmpty(positionStyle) ? "" : positionStyle) +
            (string.IsNullOrEmpty(positionStyle) ||string.IsNullOrEmpty(zIndexStyle) ? "" : $" {zIndexStyle}") +
            (string.IsNullOrEmpty(ContainerStyleString) ? "" : $" {ContainerStyleString}");

        // Keys are added only for non-empty values, so the wrapper never gets an empty class or
        // style attribute.
        if (!string.IsNullOrEmpty(positionClass))
        { 
            attributeDictionary["class"] = positionClass;   
        }

        if (!string.IsNullOrEmpty(style))
        {
            attributeDictionary["style"] = style;
        }

        return attributeDictionary;
    }

    /// <summary>
    /// Renders nothing. The components here that produce markup override this method.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
    }


}
