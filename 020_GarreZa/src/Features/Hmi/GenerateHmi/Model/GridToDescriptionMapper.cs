/*
 * Converts a stored page into a UIDescription. MapGridToDescription walks the page's elements in
 * order. Convert turns each element into a UIDescriptionElement with its position, size, stacking
 * order, background, type-specific properties and process value. GetVariable resolves the process
 * value from the dictionary built from the generated code, and Map translates the editor's element
 * type into the builder's type. No state is kept between calls.
 */
using System.Collections.Generic;
using Bridelor.CodeGeneration.CodeGeneration.GenerationResult;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using Calsavex.Shared.Types.Maybe;
using GarreZa.Hmi.Common.BridelorProject.ProcessValueDefinition;
using GarreZa.Hmi.Model;

namespace GarreZa.Features.Hmi.GenerateHmi.Model;

/// <summary>
/// Turns the content of a custom page, as the page designer stores it, into the descriptions the
/// web HMI builder generates pages from. An element's process value is looked up in the variables
/// of the generated PLC code; an element without one gets no process value.
/// </summary>
internal static class GridToDescriptionMapper
{
    public static UIDescription MapGridToDescription(HmiContentDto content, string name,
        Dictionary<ProcessValueConnectionId, Maybe<CodeGenerationVariable>> variables, TargetSystemInfoDto targetSystem)
    {
        // All elements go into one row in page order, so the grid always has one row and one
        // column per element; an empty page gives an empty row and ColumnCount 0.
        var row = new UIDescriptionRow();
        foreach (var element in content.Elements)
        {
            row.Elements.Add(Convert(element, variables, targetSystem));
        }

        // The single row is added to Rows under index 0, and the page is marked with the Fixed
        // editor type.
        return new UIDescription
        {
            Name = name,
            EditorType = HmiPageTypes.Fixed,
            RowCount = 1,
            ColumnCount = row.Elements.Count,
            Rows = { new(0, row) }
        };
    }

    /// <summary>
    /// The description id reuses the editor element's Guid and is set on both the element and its
    /// specific info, so the two stay linked by the same id.
    /// </summary>
    public static UIDescriptionElement Convert(HmiElementDto element,
        Dictionary<ProcessValueConnectionId, Maybe<CodeGenerationVariable>> variables, TargetSystemInfoDto targetSystem)
    {
        var id = new UIDescriptionElementId(element.Id.Guid);
        var specific = element.SpecificItems;
        var info = new UIDescriptionElementSpecificInfo { ElementId = id, ElementType = Map(element.Type) };
        // Only the properties of the matched type are set. TextBox, the four shape types and None
        // have no case, so they carry just the id and type, and so does any type that Map does not
        // list.
        switch (info.ElementType)
        {
            case UIDescriptionElementTypes.Button:
                info.Set(specific.Content, ElementSpecificProperties.ButtonContent);
                break;
            case UIDescriptionElementTypes.Checkbox:
                info.Set(specific.CheckedText, ElementSpecificProperties.CheckboxCheckedText);
                info.Set(specific.UnCheckedText, ElementSpecificProperties.CheckboxUncheckedText);
                info.Set(specific.FontSize, ElementSpecificProperties.CheckBoxFontSize);
                info.Set(specific.TextColor, ElementSpecificProperties.CheckBoxTextColor);
                break;
            case UIDescriptionElementTypes.Label:
                info.Set(specific.Text, ElementSpecificProperties.LabelText);
                info.Set(specific.FontSize, ElementSpecificProperties.LabelFontSize);
                info.Set(specific.TextColor, ElementSpecificProperties.LabelTextColor);
                break;
            case UIDescriptionElementTypes.Switch:
                info.Set(specific.OnText, ElementSpecificProperties.SwitchOnText);
                info.Set(specific.OffText, ElementSpecificProperties.SwitchOffText);
                info.Set(specific.FontSize, ElementSpecificProperties.SwitchFontSize);
                info.Set(specific.TextColor, ElementSpecificProperties.SwitchTextColor);
                break;
            case UIDescriptionElementTypes.Gauge:
                info.Set(specific.ShowValue, ElementSpecificProperties.GaugeShowValue);
                info.Set(specific.MinValue, ElementSpecificProperties.GaugeMinValue);
                info.Set(specific.MaxValue, ElementSpecificProperties.GaugeMaxValue);
                info.Set(specific.StartAngle, ElementSpecificProperties.GaugeStartAngle);
                info.Set(specific.EndAngle, ElementSpecificProperties.GaugeEndAngle);
                info.Set(specific.Step, ElementSpecificProperties.GaugeStep);
                info.Set(specific.PointerLength, ElementSpecificProperties.GaugePointerLength);
                info.Set(specific.Radius, ElementSpecificProperties.GaugeRadius);
                info.Set(specific.MeasuringUnit, ElementSpecificProperties.GaugeMesauringUnit);
                info.Set(specific.TickPosition, ElementSpecificProperties.GaugeTickPosition);
                info.Set(specific.Text, ElementSpecificProperties.GaugeText);
                info.Set(specific.FontSize, ElementSpecificProperties.GaugeFontSize);
                info.Set(specific.TextColor, ElementSpecificProperties.GaugeTextColor);
                break;
            case UIDescriptionElementTypes.ImageView:
                // The generator copies the project's images into wwwroot/images.
                info.Set("images/" + specific.Filename, ElementSpecificProperties.ImageViewPath);
                info.Set(specific.AlternateText, ElementSpecificProperties.ImageViewAlternateText);
                break;
        }

        // The int casts truncate position and size toward zero, so X 12.7 becomes 12 and -0.5
        // becomes 0. A null or empty background becomes #FFFFFF, and ProcessValueInfo is null when
        // no variable was found.
        return new UIDescriptionElement
        {
            ElementId = id,
            Name = element.Name,
            X = (int)element.PositionX,
            Y = (int)element.PositionY,
            Width = (int)element.Width,
            Height = (int)element.Height,
            ZIndex = element.ZIndex,
            BackgroundColor = string.IsNullOrEmpty(element.BackgroundColor) ? "#FFFFFF" : element.BackgroundColor,
            ProcessValueInfo = GetVariable(element.ProcessValue, variables),
            SpecificInfo = info
        };
    }

    /// <summary>
    /// Three cases give null: there is no dictionary, the dictionary has no entry for the
    /// connection id, or the entry's Maybe is empty. Only a present variable produces a definition.
    /// </summary>
    private static VariableDefinition GetVariable(ProcessValueConnectionId id,
        Dictionary<ProcessValueConnectionId, Maybe<CodeGenerationVariable>> variables)
    {
        if (variables == null || !variables.TryGetValue(id, out var variable) || variable.HasNoValue)
        {
            return null;
        }

        // The definition's id is the connection id's Guid, and its type and full PLC name come
        // from the generated variable. HasValue is set to true because this path runs only when a
        // value exists.
        return new VariableDefinition
        {
            VariableId = id.Guid,
            VariableType = variable.Value.VariableType,
            VariableFullPlcName = variable.Value.VariableFullPlcName,
            HasValue = true
        };
    }

    /// <summary>
    /// Editor types without a counterpart map to None, which Convert handles like a shape, with no
    /// type-specific properties. Input is the only type that changes its name, becoming TextBox.
    /// </summary>
    private static UIDescriptionElementTypes Map(ElementType type) => type switch
    {
        ElementType.CheckBox => UIDescriptionElementTypes.Checkbox,
        ElementType.Label => UIDescriptionElementTypes.Label,
        ElementType.Switch => UIDescriptionElementTypes.Switch,
        ElementType.Gauge => UIDescriptionElementTypes.Gauge,
        ElementType.Button => UIDescriptionElementTypes.Button,
        ElementType.ImageView => UIDescriptionElementTypes.ImageView,
        ElementType.Input => UIDescriptionElementTypes.TextBox,
        ElementType.Ellipse => UIDescriptionElementTypes.Ellipse,
        ElementType.Hexagon => UIDescriptionElementTypes.Hexagon,
        ElementType.Rectangle => UIDescriptionElementTypes.Rectangle,
        ElementType.Triangle => UIDescriptionElementTypes.Triangle,
        _ => UIDescriptionElementTypes.None
    };
}
