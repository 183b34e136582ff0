/*
 * Computes layout geometry for the logic diagram, builds Telerik diagram connections and their
 * labelled content, sorts shapes left to right, and paints validation state onto shapes and
 * connections. Each position is derived from a reference shape or point plus spacing constants
 * from LogicLayerConstants. The validation methods share one piece of state, a weak table holding
 * a connection's stroke from before it was first marked not valid. SetToNotValid and SetValid for
 * connections therefore work as a pair: marking not valid records the stroke, and marking valid
 * restores it and clears the record.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

using GarreZaStyling.Resources.Colors;

using Telerik.Windows.Controls;
using Telerik.Windows.Diagrams.Core;

namespace GarreZa.Features.LogicDiagram.View;

/// <summary>
/// Helper class to provide functions for the diagram positioning, creation, ...
/// </summary>
internal static class DiagramHelper
{
    /// <summary>
    /// Returns the smallest rectangle enclosing every item's Bounds, grown by margin on each side.
    /// Example: items spanning (0,0)-(100,60) and (150,20)-(250,80) with margin 30 give left 0,
    /// right 250, top 0, bottom 80, so Rect(-30, -30, 310, 140).
    /// </summary>
    internal static Rect CalculateViewPort(IList<IDiagramItem> items, int margin = LogicLayerConstants.ViewportMargin)
    {
        ArgumentNullException.ThrowIfNull(items, nameof(items));

        // An empty list throws here, because the extents are seeded from item 0 and there would be
        // nothing to read.
        if (items.Count < LogicLayerConstants.MinValueItemsForViewPortCalculation)
        {
            throw new ArgumentException($"{nameof(CalculateViewPort)} need at least {LogicLayerConstants.MinValueItemsForViewPortCalculation} item.");
        }

        double left = items[0].Bounds.Left;
        double right = items[0].Bounds.Right;
        double top = items[0].Bounds.Top;
        double bottom = items[0].Bounds.Bottom;

        // The loop starts at the constant's value, 1, which is the index just after the seeding
        // item. A single item yields its own bounds plus the margin.
        for (int i = LogicLayerConstants.MinValueItemsForViewPortCalculation; i < items.Count; i++)
        {
            if (items[i].Bounds.Left < left)
            {
                left = items[i].Bounds.Left;
            }
            if (items[i].Bounds.Right > right)
            {
                right = items[i].Bounds.Right;
            }
            if (items[i].Bounds.Top < top)
            {
                top = items[i].Bounds.Top;
            }
            if (items[i].Bounds.Bottom > bottom)
            {
                bottom = items[i].Bounds.Bottom;
            }
        }

        return new Rect(left - margin,
                        top - margin,
                        (right - left) + (2 * margin),
                        (bottom - top) + (2 * margin));
    }

    /// <summary>
    /// Example: Rect(-30, -30, 310, 140) has its centre at (125, 40).
    /// </summary>
    internal static Point GetCenterViewPort(Rect viewPort)
    {
        double x = viewPort.X;
        double y = viewPort.Y;
        double width = viewPort.Width;
        double height = viewPort.Height;

        return new(x + (width / 2.0), y + (height / 2.0));
    }

    /// <summary>
    /// Moves 10 units right and down from the top-left corner and ignores width and height, so
    /// Rect(-30, -30, ...) gives (-20, -20).
    /// </summary>
    internal static Point GetLeftCornerViewPort(Rect viewPort)
    {
        double x = viewPort.X;
        double y = viewPort.Y;

        return new(x + 10, y + 10);
    }

    /// <summary>
    /// Keeps X and puts the comment below the shape with a gap of MinSpaceBetweenSteps (10): a
    /// shape at (50, 100) with height 60 gives (50, 170).
    /// </summary>
    internal static Point CalculateCommentPosition(IShape relativeShape)
    {
        Point relativePosition = relativeShape.Position;
        double offsetY = relativeShape.Height + LogicLayerConstants.MinSpaceBetweenSteps;

        return new(relativePosition.X, relativePosition.Y + offsetY);
    }

    /// <summary>
    /// Keeps Y and moves right by shapeOffsetX plus SpaceColumnBetweenSteps (30): from (50, 100)
    /// with shapeOffsetX 100 the result is (180, 100).
    /// </summary>
    internal static Point CalculateNextStepPosition(Point relativePosition,
                                                    double shapeOffsetX)
    {
        double offsetX = shapeOffsetX + LogicLayerConstants.SpaceColumnBetweenSteps;
        double offsetY = 0;

        return new(relativePosition.X + offsetX, relativePosition.Y + offsetY);
    }

    /// <summary>
    /// Moves diagonally, right by 10 and down by the height plus 10. A shape at (50, 100) with
    /// height 60 gives (60, 170), which is 10 to the right of CalculateCommentPosition's result.
    /// </summary>
    internal static Point CalculateNextPositionAvoidingCollition(IShape relativeShape)
    {
        Point relativePosition = relativeShape.Position;
        double offsetX = LogicLayerConstants.MinSpaceBetweenSteps;
        double offsetY = relativeShape.Height + LogicLayerConstants.MinSpaceBetweenSteps;

        return new(relativePosition.X + offsetX, relativePosition.Y + offsetY);
    }

    internal static Point CalculateNewPosition(Point oldPosition,
                                               double offsetX,
                                               double offsetY)
    {
        return new(oldPosition.X + offsetX,
                   oldPosition.Y + offsetY);
    }

    /// <summary>
    /// Joins the source's "right" connector to the target's "left" connector; every connector array
    /// in LogicLayerConstants contains both Right and Left.
    /// </summary>
    internal static RadDiagramConnection CreateDefaultConnection(IShape from, IShape to)
    {
        RadDiagramConnection con = new()
        {
            Source = from,
            Target = to,
            SourceConnectorPosition = LogicLayerConstants.PositionRight,
            TargetConnectorPosition = LogicLayerConstants.PositionLeft
        };

        return con;
    }

    internal static RadDiagramConnection CreateConnection(IShape from,
                                                          IShape to,
                                                          string sourcePosition,
                                                          string targetPosition)
    {
        RadDiagramConnection con = new()
        {
            Source = from,
            Target = to,
            SourceConnectorPosition = sourcePosition,
            TargetConnectorPosition = targetPosition
        };

        return con;
    }

    /// <summary>
    /// Only the connector names are set; Source and Target stay null until the caller attaches
    /// shapes.
    /// </summary>
    internal static RadDiagramConnection CreateConnection(string sourcePosition,
                                                          string targetPosition)
    {
        RadDiagramConnection con = new()
        {
            Source = null,
            Target = null,
            SourceConnectorPosition = sourcePosition,
            TargetConnectorPosition = targetPosition
        };

        return con;
    }

    /// <summary>
    /// Only Jump, Loop and the two decision paths return true; Standard, NoneOrUnknown and any
    /// other value return false.
    /// </summary>
    internal static bool IsConnectionContentToRegister(DiagramConnectionType type)
    {
        switch(type)
        {
            case DiagramConnectionType.Jump:
            case DiagramConnectionType.Loop:
            case DiagramConnectionType.DecisionPath1:
            case DiagramConnectionType.DecisionPath2:
                return true;
        }

        return false;
    }

    /// <summary>
    /// Display text per connection type, read by CreateConnectionContentView; a type missing here
    /// makes that lookup throw KeyNotFoundException.
    /// </summary>
    internal static Dictionary<DiagramConnectionType, string> connectionNames = new()
    {
        { DiagramConnectionType.NoneOrUnknown, "NoneOrUnknown" },
        { DiagramConnectionType.Standard, "Standard" },
        { DiagramConnectionType.Jump, "Jump" },
        { DiagramConnectionType.Loop, "Loop" },
        { DiagramConnectionType.DecisionPath1, "Path 1" },
        { DiagramConnectionType.DecisionPath2, "Path 2" }
    };

    /// <summary>
    /// Pairs a ConnectionInfo carrying id and type with the type's display text; for example,
    /// DecisionPath1 gets "Path 1".
    /// </summary>
    internal static ConnectionContent CreateConnectionContentView(LogicDiagramConnectionId id, DiagramConnectionType type)
    {
        ConnectionInfo connectionInfo = new()
        {
            Id = id,
            Type = type
        };

        return new(connectionInfo, connectionNames[type]);
    }

    /// <param name="shapes"> distinct shapes (given from the language manager) </param>
    internal static IShape[] InsertionSort(IShape[] shapes)
    {
        int size = shapes.Length;

        // Zero or one shape is returned as the same array instance, while larger inputs come back
        // as a new array.
        if (size <= 1)
        {
            return shapes;
        }

        // Sorts ascending by Position.X. Because the comparison is strict less-than, shapes with
        // equal X keep their input order: X values 40, 10, 40' come out as 10, 40, 40'.
        var result = InsertionSort(shapes,
                                   (left, right) => left.Position.X < right.Position.X)
                     .ToArray();

        return result;
    }

    /// <summary>
    /// Insertion sort on a copy made by ToArray, so the caller's sequence is not reordered. Each
    /// element moves left while swapCriteria ranks it before its left neighbour. The sort is stable
    /// when swapCriteria is strict and needs up to n·(n-1)/2 swaps, for example 3 swaps for 3
    /// reversed items.
    /// </summary>
    private static IEnumerable<T> InsertionSort<T>(IEnumerable<T> shapes, Func<T, T, bool> swapCriteria)
    {
        var result = shapes.ToArray();

        for(int i = 1; i < result.Length; i++)
        {
            for(int j = i; j > 0 && swapCriteria(result[j], result[j-1]); j--)
            {
                var tmp = result[j-1];
                result[j-1] = result[j];
                result[j] = tmp;
            }
        }
        return result;
    }

    private static readonly Brush ConnectionColor = BridelorBrushes.BridelorBrushMarkerColor;
    private static readonly Brush ValidationColor = BridelorBrushes.BridelorBrushValidation;
    private static readonly Brush StartColor = Brushes.LightGreen;

    /// <summary>
    /// The stroke a connection had before it was first marked not valid, put back by SetValid.
    /// </summary>
    private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<RadDiagramConnection, Brush> StrokesBeforeValidation = new();

    /// <summary>
    /// Only BorderBrush and ToolTip change here. The previous border is not saved, because SetValid
    /// recomputes it instead.
    /// </summary>
    internal static void SetToNotValid(RadDiagramShape diagramShape, string errorMessage)
    {
        diagramShape.BorderBrush = ValidationColor;

        TextBlock tooltipContent = new TextBlock();
        tooltipContent.Foreground = ValidationColor;
        tooltipContent.Text = errorMessage;

        diagramShape.ToolTip = tooltipContent;
    }

    internal static void SetToNotValid(RadDiagramConnection diagramConnection, string errorMessage)
    {
        // TryAdd keeps the first recorded stroke. Calling this twice therefore never records
        // ValidationColor itself, and SetValid still restores the original stroke.
        StrokesBeforeValidation.TryAdd(diagramConnection, diagramConnection.Stroke);
        diagramConnection.Stroke = ValidationColor;

        TextBlock tooltipContent = new TextBlock();
        tooltipContent.Foreground = ValidationColor;
        tooltipContent.Text = errorMessage;

        diagramConnection.ToolTip = tooltipContent;
    }

    /// <summary>
    /// Always overwrites BorderBrush with transparent, or with orange when the content is a
    /// ShapeInfo with IsEoc set. A SetStartStep border must therefore be applied after this call to
    /// remain.
    /// </summary>
    internal static void SetValid(RadDiagramShape diagramShape)
    {
        diagramShape.BorderBrush = Brushes.Transparent;

        if (diagramShape.Content is ShapeInfo shapeInfo)
        {
            if (shapeInfo.IsEoc)
            {
                diagramShape.BorderBrush = Brushes.Orange;
            }
        }

        diagramShape.ToolTip = null;
    }

    /// <summary>
    /// A valid connection gets the marker brush on BorderBrush, while SetToNotValid sets Stroke.
    /// Marking a connection valid therefore puts back the Stroke it had before.
    /// </summary>
    internal static void SetValid(RadDiagramConnection diagramConnection)
    {
        diagramConnection.BorderBrush = ConnectionColor;
        // A connection that was never marked not valid has no entry and keeps its current stroke.
        if (StrokesBeforeValidation.TryGetValue(diagramConnection, out var stroke))
        {
            diagramConnection.Stroke = stroke;
            // Removing the entry lets a later SetToNotValid record the stroke afresh instead of
            // TryAdd finding the old one.
            StrokesBeforeValidation.Remove(diagramConnection);
        }

        diagramConnection.ToolTip = null;
    }

    /// <summary>
    /// Only the border changes; a later SetValid or SetToNotValid on the shape replaces it.
    /// </summary>
    internal static void SetStartStep(RadDiagramShape diagramShape)
    {
        diagramShape.BorderBrush = StartColor;
    }
}
