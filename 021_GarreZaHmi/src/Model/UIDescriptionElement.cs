/*
 * Holds the settings shared by every element placed on a page: id, position and stacking order,
 * grid spans, size, spacing, outline, border, colours, font, the process value it shows, and a
 * SpecificInfo object for per-type properties.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using GarreZa.Hmi.Common.BridelorProject.ProcessValueDefinition;

namespace GarreZa.Hmi.Model;

public class UIDescriptionElement : PropertyBasedEntity
{
    #region Variables

    /// <summary>
    /// Hands ElementId to the PropertyBasedEntity base as its storage id. The explicit cast fails
    /// at run time if the id does not implement IGuidBasedId.
    /// </summary>
    public override IGuidBasedId InternalStorageId => (IGuidBasedId)ElementId;

    #endregion

    #region Properties

   
    public UIDescriptionElementId ElementId
    {
        get;
        set;
    }

    public string Version { get; }

    public int X { get; set; }

    public int Y { get; set; }

    public int ZIndex { get; set; }

    public string Name { get; set; }

    /// <summary>
    /// Colours are hex strings, starting as black text on a white background.
    /// </summary>
    public string Color { get; set; } = "#000000";

    public string BackgroundColor { get; set; } = "#FFFFFF";

    public string FontFamily { get; set; }

    public int RowSpan { get; set; }

    public int ColumnSpan { get; set; }

    public VariableDefinition ProcessValueInfo { get; set; }

    public int Width { get; set; }
    public int Height { get; set; }
    
    public int Padding { get; set; }

    public int Margin { get; set; }

    public int OutlineWidth { get; set; }

    public string OutlineStyle { get; set; }

    public string OutlineColor { get; set; }

    public int BorderWidth { get; set; }

    public string BorderStyle { get; set; }

    public string BorderColor { get; set; }

    public UIDescriptionElementSpecificInfo SpecificInfo { get; set; } = new();

    #endregion
}
