/*
 * Builds the Telerik diagram shapes for the logic diagram: step shapes styled from per-step-type
 * tables, and plain text comment shapes. Every step overload ends in CreateStepShape, which sets
 * size, colour, templates and a ShapeInfo content object. The connectors listed for the step type
 * are then added. New steps take their name from the type's description table, while steps rebuilt
 * from a DTO keep the stored name and end-of-cycle flag. The step type needs entries in both
 * ShapeDescriptions and ShapeSpecificConnectors.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using System.Windows;
using System.Windows.Media;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Diagrams;

namespace GarreZa.Features.LogicDiagram.View;

public static class ShapeCreator
{
    /// <summary>
    /// Gives a new step a fresh random id.
    /// </summary>
    internal static RadDiagramShape CreateStep(StepType stepType)
    {
        var stepId = new StepId(Guid.NewGuid());
        return CreateStep(stepId, stepType);
    }

    internal static RadDiagramShape CreateStep(StepId stepId, StepType stepType)
    {
        // The mapped id is built from Guid.Empty here; the three-argument overload lets callers
        // choose it instead.
        var mappedStep = new StepId(Guid.Empty);
        var shapeStep = CreateDiagramStepShape(stepId, stepType, mappedStep);

        AddConnectors(shapeStep, LogicLayerConstants.ShapeSpecificConnectors[stepType]);

        return shapeStep;
    }

    internal static RadDiagramShape CreateStep(StepId stepId, StepId mapped, StepType stepType)
    {
        var shapeStep = CreateDiagramStepShape(stepId, stepType, mapped);
        AddConnectors(shapeStep, LogicLayerConstants.ShapeSpecificConnectors[stepType]);

        return shapeStep;
    }

    internal static RadDiagramShape CreateStep(LogicDiagramStepDto dto)
    {
        return CreateStep(dto, dto.MappedStepId);
    }

    /// <summary>
    /// The description table still supplies size (Item1), colour (Item2) and geometry (Item4); only
    /// its default name (Item3) is replaced by the DTO's name, and IsEoc comes from the DTO.
    /// </summary>
    internal static RadDiagramShape CreateStep(LogicDiagramStepDto dto, StepId mapped)
    {
        var description = LogicLayerConstants.ShapeDescriptions[dto.StepType];
        var shapeStep = CreateStepShape(dto.Name, dto.StepId, description.Item1, description.Item2, dto.StepType, mapped, dto.IsEoc);
        shapeStep.Geometry = description.Item4;

        AddConnectors(shapeStep, LogicLayerConstants.ShapeSpecificConnectors[dto.StepType]);

        return shapeStep;
    }

    private static RadDiagramShape CreateDiagramStepShape(StepId stepId, StepType stepType, StepId mapped)
    {
        var description = LogicLayerConstants.ShapeDescriptions[stepType];

        // A null default name becomes an empty string, so ShapeInfo.Name starts non-null.
        var name = CreateName(description.Item3);

        var shapeStep = CreateStepShape(name, stepId, description.Item1, description.Item2, stepType, mapped);
        shapeStep.Geometry = description.Item4;
        return shapeStep;
    }

    private static string CreateName(string name)
    {
        return name ?? "";
    }

    private static void AddConnectors(RadDiagramShape shapeStep, ConnectorInfo[] connectors)
    {
        // CreateStepShape turns default connectors off, so these offsets and names are the shape's
        // only connection points.
        foreach (var connectorInfo in connectors)
        {
            shapeStep.Connectors.Add(new RadDiagramConnector() { Offset = connectorInfo.Point, Name = connectorInfo.Name });
        }
    }

    /// <summary>
    /// Always passes IsEoc as false, so only the DTO path can mark a shape as end of cycle.
    /// </summary>
    private static RadDiagramShape CreateStepShape(string name, StepId stepId, Size size, Color color, StepType type, StepId mapped)
    {
        return CreateStepShape(name, stepId, size, color, type, mapped, false);
    }

    private static RadDiagramShape CreateStepShape(string name, StepId stepId, Size size, Color color, StepType type, StepId mapped, bool isEoc)
    {
        // A missing key gives a null template; a resource of another type throws
        // InvalidCastException.
        var contentTemplate = (DataTemplate)Application.Current.Resources["ShapeContent"];
        var editTemplate = (DataTemplate)Application.Current.Resources["ShapeEditTemplate"];

        // The ShapeInfo set as Content is what the content and edit templates display and edit.
        // Resizing is off, so the size from the description table stays fixed.
        var shapeStep = new RadDiagramShape
        {
            Width = size.Width,
            Height = size.Height,
            UseDefaultConnectors = false,
            FontWeight = FontWeights.Bold,
            Background = new SolidColorBrush(color),
            Foreground = new SolidColorBrush(Colors.White),
            Content = new ShapeInfo()
            {
                StepId = stepId, 
                MappedStepId = mapped,
                Name = name, 
                StepType = type, 
                IsEoc = isEoc
            },
            HorizontalContentAlignment = HorizontalAlignment.Stretch,
            VerticalContentAlignment = VerticalAlignment.Stretch,
            ContentTemplate = contentTemplate,
            IsEditable = true,
            EditTemplate = editTemplate,
            IsResizingEnabled = false
        };

        DiagramHelper.SetValid(shapeStep);
        return shapeStep;
    }

    public static RadDiagramTextShape CreateComment(string text)
    {
        var shapeComment = CreateCommentShape(text, LogicLayerConstants.SizeComment);
        // Removes any connectors the text shape starts with, so comments offer no connection
        // points.
        shapeComment.Connectors.Clear();

        return shapeComment;
    }

    private static RadDiagramTextShape CreateCommentShape(string text, Size size)
    {
        var contentTemplate = (DataTemplate)Application.Current.Resources["ShapeContent"];
        var editTemplate = (DataTemplate)Application.Current.Resources["ShapeEditTemplate"];

        var shapeComment = new RadDiagramTextShape
        {
            Width = size.Width,
            Height = size.Height,
            FontWeight = FontWeights.Bold,
            IsEditable = true,
            Foreground = new SolidColorBrush(Colors.White),
            Background = new SolidColorBrush(LogicLayerConstants.ColorComment),
            HorizontalContentAlignment = HorizontalAlignment.Left,
            VerticalContentAlignment = VerticalAlignment.Top,
            Content = text
        };

        return shapeComment;
    }

    private enum ShapeStyle
    {
        errorShape,
        startShape,
        endOfCycleShape,
        defaultShape,
    }
}
