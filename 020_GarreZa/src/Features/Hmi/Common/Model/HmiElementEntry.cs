/*
 * A plain settable holder for one page element: its type, name, position, size, stacking order,
 * background colour, process value link and type-specific settings. It contains no logic.
 */
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace GarreZa.Features.Hmi.Common.Model;

/// <summary>
/// The editable form of one element on a custom page (HmiElementDto).
/// </summary>
public class HmiElementEntry
{
    public HmiElementId Id { get; set; }
    public ElementType Type { get; set; }
    public string Name { get; set; }
    public double PositionX { get; set; }
    public double PositionY { get; set; }
    public double Width { get; set; }
    public double Height { get; set; }
    public int ZIndex { get; set; }
    public string BackgroundColor { get; set; }
    public ProcessValueConnectionId ProcessValue { get; set; }
    /// <summary>
    /// Not initialised, so it is null until a caller sets it, and the same holds for Name and
    /// BackgroundColor.
    /// </summary>
    public HmiElementSpecificEntry SpecificItems { get; set; }
}
