/*
 * Holds the fixed layout, zoom and styling data for the logic diagram and maps each StepType to
 * its look. ShapeDescriptions gives each type a size, colour, label and geometry,
 * ShapeSpecificConnectors gives its connector set, and StepTypeDetailText gives a short detail
 * text. Connector points are fractions of a shape's width and height, with (0, 0) the top-left
 * corner and (1, 1) the bottom-right, grouped into per-geometry arrays. Static fields initialise
 * in textual order, so each collection sits below the fields it reads; moving one above them would
 * capture null or default values. GetColor is the only lookup here with a fallback.
 */
using System.Windows;
using System.Windows.Media;
using Bridelor.Project.Model.Types;

using Telerik.Windows.Controls.Diagrams;
using Telerik.Windows.Diagrams.Core;

namespace GarreZa.Features.LogicDiagram.View;

/// <summary> The layer constants. </summary>
internal static class LogicLayerConstants
{
    /// <summary>
    /// Margin added on every side of the viewport by DiagramHelper.CalculateViewPort.
    /// </summary>
    internal const int ViewportMargin = 30;
    /// <summary>
    /// Smallest item count CalculateViewPort accepts. That method also uses this value as its loop
    /// start index, which ties it to the seeding item at index 0.
    /// </summary>
    internal const int MinValueItemsForViewPortCalculation = 1;
    /// <summary>
    /// Zoom factor range, from 0.2 up to 4.
    /// </summary>
    internal const double MinimumZoom = 0.2;
    internal const double MaximumZoom = 4;
    internal const double MinValueForAlignmentCorrection = 0.001;
    internal const double OffsetXForArrowAlignment = 30;
    internal const double OffsetXForContentSpace = 40;
    /// <summary>
    /// Horizontal gap that DiagramHelper.CalculateNextStepPosition adds after the given X offset.
    /// </summary>
    internal const double SpaceColumnBetweenSteps = 30;
    internal const double SpaceRowBetweenSteps = 30;
    /// <summary>
    /// Gap used below a shape for comment positions, and both rightward and downward by the
    /// collision-avoiding position.
    /// </summary>
    internal const double MinSpaceBetweenSteps = 10;

    /// <summary>
    /// Connections refer to connectors by these strings, so each one must equal the name given to
    /// the matching ConnectorInfo below.
    /// </summary>
    internal const string PositionTopLeft = "topLeft";
    internal const string PositionTop = "top";
    internal const string PositionTopRight = "topRight";
    internal const string PositionBottomLeft = "bottomLeft";
    internal const string PositionBottom = "bottom";
    internal const string PositionBottomRight = "bottomRight";
    internal const string PositionRightTop = "rightTop";
    internal const string PositionRight = "right";
    internal const string PositionRightBottom = "rightBottom";
    internal const string PositionLeftTop = "leftTop";
    internal const string PositionLeft = "left";
    internal const string PositionLeftBottom = "leftBottom";

    /// <summary>
    /// A type without an entry in StepColors, such as any cross-sequence type, gets ColorStep (120,
    /// 120, 120).
    /// </summary>
    internal static Color GetColor(StepType stepType)
    {
        if (StepColors.ContainsKey(stepType))
        {
            return StepColors[stepType];
        }

        return ColorStep;
    }

    /// <summary>
    /// Side points sit one fifth in from a corner or at the middle: TopLeft is at (0.2, 0.0) on the
    /// top edge, and the right and left points lie on x = 1 and x = 0 at heights 0.2, 0.5 and 0.8.
    /// </summary>
    internal static readonly ConnectorInfo TopLeft = new(PositionTopLeft,
                                                         new Point(0.2, 0.0));
    internal static readonly ConnectorInfo Top = new(PositionTop,
                                                     new Point(0.5, 0.0));
    internal static readonly ConnectorInfo TopRight = new(PositionTopRight,
                                                          new Point(0.8, 0.0));
    internal static readonly ConnectorInfo BottomLeft = new(PositionBottomLeft,
                                                            new Point(0.2, 1.0));
    internal static readonly ConnectorInfo Bottom = new(PositionBottom,
                                                        new Point(0.5, 1.0));
    internal static readonly ConnectorInfo BottomRight = new(PositionBottomRight,
                                                             new Point(0.8, 1.0));
    internal static readonly ConnectorInfo RightTop = new(PositionRightTop,
                                                          new Point(1.0, 0.2));
    internal static readonly ConnectorInfo Right = new(PositionRight,
                                                       new Point(1.0, 0.5));
    internal static readonly ConnectorInfo RightBottom = new(PositionRightBottom,
                                                             new Point(1.0, 0.8));
    internal static readonly ConnectorInfo LeftTop = new(PositionLeftTop,
                                                         new Point(0.0, 0.2));
    internal static readonly ConnectorInfo Left = new(PositionLeft,
                                                      new Point(0.0, 0.5));
    internal static readonly ConnectorInfo LeftBottom = new(PositionLeftBottom,
                                                            new Point(0.0, 0.8));
    /// <summary>
    /// Midpoints of the diamond's slanted edges; for example, the edge from the top tip (0.5, 0) to
    /// the right tip (1, 0.5) has its midpoint at (0.75, 0.25).
    /// </summary>
    internal static readonly ConnectorInfo RhombusTopLeft = new("rhombusTopLeft",
                                                                new Point(0.25, 0.25));
    internal static readonly ConnectorInfo RhombusTopRight = new("rhombusTopRight",
                                                                 new Point(0.75, 0.25));
    internal static readonly ConnectorInfo RhombusBottomLeft = new("rhombusBottomLeft",
                                                                   new Point(0.25, 0.75));
    internal static readonly ConnectorInfo RhombusBottomRight = new("rhombusBottomRight",
                                                                    new Point(0.75, 0.75));
    /// <summary>
    /// Points at 45 degrees on a circle of radius 0.5 centred in the shape. Since 0.5·cos 45° =
    /// √(1/8) ≈ 0.354, top right is about (0.854, 0.146) and bottom right about (0.854, 0.854).
    /// </summary>
    internal static readonly ConnectorInfo UnitCircleTopRight = new("unitCircleTopRight",
                                                                    new Point(0.5 + Math.Sqrt(1.0 / 8.0),
                                                                              0.5 - Math.Sqrt(1.0 / 8.0)));
    internal static readonly ConnectorInfo UnitCircleBottomRight = new("unitCircleBottomRight",
                                                                       new Point(0.5 + Math.Sqrt(1.0 / 8.0),
                                                                                 0.5 + Math.Sqrt(1.0 / 8.0)));
    /// <summary>
    /// Lies on a line through (1, 0.5) at 60 degrees to the horizontal. Being 0.3 above the middle
    /// row gives a horizontal step of 0.3 / tan 60° ≈ 0.173, so the point is about (0.827, 0.2);
    /// the bottom twin mirrors it at y 0.8.
    /// </summary>
    internal static readonly ConnectorInfo RightArrowTopRight = new("rightArrowTopRight",
                                                                    new Point(1.0 - (1.0 * 0.3 / (Math.Tan(Math.PI / 3.0))),
                                                                              0.2));
    internal static readonly ConnectorInfo RightArrowBottomRight = new("rightArrowBottomRight",
                                                                       new Point(1.0 - (1.0 * 0.3 / (Math.Tan(Math.PI / 3.0))),
                                                                                 0.8));

    /// <summary>
    /// Twelve points, three on each side, used by Step and all six cross-sequence types.
    /// </summary>
    internal static readonly ConnectorInfo[] RectangleShapeConnectors =
    [
        TopLeft,
        Top,
        TopRight,
        BottomLeft,
        Bottom,
        BottomRight,
        RightTop,
        Right,
        RightBottom,
        LeftTop,
        Left,
        LeftBottom
    ];
    /// <summary>
    /// The four edge midpoints plus the four tips, used for Decision.
    /// </summary>
    internal static readonly ConnectorInfo[] RhombusShapeConnectors =
    [
        RhombusBottomLeft,
        RhombusBottomRight,
        RhombusTopLeft,
        RhombusTopRight,
        Top,
        Bottom,
        Left,
        Right
    ];
    /// <summary>
    /// The right side carries the tip point Right and the two slanted-edge points instead of
    /// RightTop and RightBottom; TopRight and BottomRight are left out as well.
    /// </summary>
    internal static readonly ConnectorInfo[] RightArrowShapeConnectors =
    [
        TopLeft,
        Top,
        BottomLeft,
        Bottom,
        Right,
        LeftTop,
        Left,
        LeftBottom,
        RightArrowTopRight,
        RightArrowBottomRight
    ];
    /// <summary>
    /// Same layout as the arrow set, except that the right side uses the two circle points. This
    /// matches the delay geometry that Timer is drawn with.
    /// </summary>
    internal static readonly ConnectorInfo[] TimerShapeConnectors =
    [
        TopLeft,
        Top,
        BottomLeft,
        Bottom,
        Right,
        LeftTop,
        Left,
        LeftBottom,
        UnitCircleBottomRight,
        UnitCircleTopRight
    ];
    /// <summary>
    /// The four side middles plus the four top and bottom points near the corners, used for Jump,
    /// which is drawn with the preparation geometry.
    /// </summary>
    internal static readonly ConnectorInfo[] HexagonShapeConnectors =
    [
        Top,
        Bottom,
        Left,
        Right,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    ];

    /// <summary>
    /// Used for Repeater. It has no RightTop or LeftTop, so the upper part of each side carries no
    /// connector.
    /// </summary>
    internal static readonly ConnectorInfo[] LoopShapeConnectors =
    [
        TopLeft,
        Top,
        TopRight,
        BottomLeft,
        Bottom,
        BottomRight,
        Right,
        RightBottom,
        Left,
        LeftBottom
    ];

    /// <summary>
    /// Opaque colours (alpha 255) per step kind, read by StepColors and ShapeDescriptions.
    /// </summary>
    internal static readonly Color ColorStep = Color.FromArgb(255,
                                                              120,
                                                              120,
                                                              120);
    internal static readonly Color ColorTimer = Color.FromArgb(255,
                                                               180,
                                                               180,
                                                               120);
    internal static readonly Color ColorJump = Color.FromArgb(255,
                                                              69,
                                                              107,
                                                              226);
    internal static readonly Color ColorJumpAbsolute = Color.FromArgb(255,
                                                                      4,
                                                                      50,
                                                                      146);
    internal static readonly Color ColorDecision = Color.FromArgb(255,
                                                                  127,
                                                                  81,
                                                                  161);
    internal static readonly Color ColorLoop = Color.FromArgb(255,
                                                              173,
                                                              101,
                                                              38);
    internal static readonly Color ColorCrossSequenceSender = Color.FromArgb(255,
                                                                             241,
                                                                             151,
                                                                             32);
    internal static readonly Color ColorCrossSequenceReceiver = Color.FromArgb(255,
                                                                               34,
                                                                               139,
                                                                               34);
    internal static readonly Color ColorComment = Colors.DarkGreen;

    /// <summary>
    /// Covers only Step, Timer, Jump, Decision and Repeater, and GetColor falls back to ColorStep
    /// for every other type. ShapeDescriptions carries a colour for all eleven of its types
    /// independently of this table.
    /// </summary>
    private static Dictionary<StepType, Color> StepColors = new()
    {
        { StepType.Step, ColorStep },
        { StepType.Timer, ColorTimer },
        { StepType.Jump, ColorJump },
        { StepType.Decision, ColorDecision },
        { StepType.Repeater, ColorLoop }
    };

    /// <summary>
    /// Decision is square at 100 by 100; the other sizes are 100 or 80 wide and 60 high.
    /// </summary>
    internal static readonly Size SizeStep = new Size(100, 60);
    internal static readonly Size SizeTimer = new Size(80, 60);
    internal static readonly Size SizeJump = new Size(80, 60);
    internal static readonly Size SizeJumpAbsolute = new Size(80, 60);
    internal static readonly Size SizeDecision = new Size(100, 100);
    internal static readonly Size SizeLoop = new Size(80, 60);
    internal static readonly Size SizeCrossSequenceSender = new Size(100, 60);
    internal static readonly Size SizeCrossSequenceReceiver = new Size(100, 60);
    internal static readonly Size SizeComment = new Size(100, 60);

    /// <summary>
    /// Geometries come from Telerik's ShapeFactory. Cross-sequence sender and receiver both use
    /// ManualInputShape and differ only by colour in ShapeDescriptions.
    /// </summary>
    internal static readonly Geometry GeometryStep = ShapeFactory.GetShapeGeometry(CommonShapeType.RectangleShape);
    internal static readonly Geometry GeometryTimer = ShapeFactory.GetShapeGeometry(FlowChartShapeType.DelayShape);
    internal static readonly Geometry GeometryJump = ShapeFactory.GetShapeGeometry(FlowChartShapeType.PreparationShape);
    internal static readonly Geometry GeometryJumpAbsolute = ShapeFactory.GetShapeGeometry(FlowChartShapeType.OnPageReferenceShape);
    internal static readonly Geometry GeometryDecision = ShapeFactory.GetShapeGeometry(FlowChartShapeType.DecisionShape);
    internal static readonly Geometry GeometryLoop = ShapeFactory.GetShapeGeometry(FlowChartShapeType.ProcessShape);
    internal static readonly Geometry GeometryCrossSequenceSender = ShapeFactory.GetShapeGeometry(FlowChartShapeType.ManualInputShape);
    internal static readonly Geometry GeometryCrossSequenceReceiver = ShapeFactory.GetShapeGeometry(FlowChartShapeType.ManualInputShape);

    /// <summary>
    /// Tuple order is (size, colour, label, geometry). The four cross-sequence setter and getter
    /// types reuse the size, colour and geometry of their sender or receiver and differ only in the
    /// label.
    /// </summary>
    internal static readonly Dictionary<StepType, (Size, Color, string, Geometry)> ShapeDescriptions = new()
    {
        { StepType.Step, (SizeStep, ColorStep, "Step", GeometryStep) },
        { StepType.Timer, (SizeTimer, ColorTimer, "Timer", GeometryTimer) },
        { StepType.Jump, (SizeJump, ColorJump, "Jump", GeometryJump) },
        { StepType.Decision, (SizeDecision, ColorDecision, "Decision", GeometryDecision) },
        { StepType.Repeater, (SizeLoop, ColorLoop, "Repeater", GeometryLoop) },
        { StepType.CrossSequenceSender, (SizeCrossSequenceSender, ColorCrossSequenceSender, "CS_Sender", GeometryCrossSequenceSender) },
        { StepType.CrossSequenceReceiver, (SizeCrossSequenceReceiver, ColorCrossSequenceReceiver, "CS_Receiver", GeometryCrossSequenceReceiver) },
        { StepType.CrossSequenceSenderSetter, (SizeCrossSequenceSender, ColorCrossSequenceSender, "CS_Sender_Set", GeometryCrossSequenceSender) },
        { StepType.CrossSequenceSenderGetter, (SizeCrossSequenceSender, ColorCrossSequenceSender, "CS_Sender_Get", GeometryCrossSequenceSender) },
        { StepType.CrossSequenceReceiverSetter, (SizeCrossSequenceReceiver, ColorCrossSequenceReceiver, "CS_Receiver_Set", GeometryCrossSequenceReceiver) },
        { StepType.CrossSequenceReceiverGetter, (SizeCrossSequenceReceiver, ColorCrossSequenceReceiver, "CS_Receiver_Get", GeometryCrossSequenceReceiver) }
    };

    /// <summary>
    /// Lists the same eleven step types as ShapeDescriptions, pairing each geometry with its
    /// connector array. Jump uses the hexagon set, Timer the circle set and Decision the rhombus
    /// set.
    /// </summary>
    internal static readonly Dictionary<StepType, ConnectorInfo[]> ShapeSpecificConnectors = new()
    {
        { StepType.Step, RectangleShapeConnectors },
        { StepType.Timer, TimerShapeConnectors },
        { StepType.Decision, RhombusShapeConnectors },
        { StepType.Jump, HexagonShapeConnectors },
        { StepType.Repeater, LoopShapeConnectors },
        { StepType.CrossSequenceSender, RectangleShapeConnectors },
        { StepType.CrossSequenceReceiver, RectangleShapeConnectors },
        { StepType.CrossSequenceSenderSetter, RectangleShapeConnectors },
        { StepType.CrossSequenceSenderGetter, RectangleShapeConnectors },
        { StepType.CrossSequenceReceiverSetter, RectangleShapeConnectors },
        { StepType.CrossSequenceReceiverGetter, RectangleShapeConnectors }
    };

    /// <summary>
    /// Short labels per step type. All six cross-sequence types share "CS", so this text alone does
    /// not tell them apart.
    /// </summary>
    internal static readonly Dictionary<StepType, string> StepTypeDetailText = new()
    {
        { StepType.Step, "B" },
        { StepType.Timer, "JT" },
        { StepType.Decision, "D" },
        { StepType.Jump, "J" },
        { StepType.Repeater, "L" },
        { StepType.CrossSequenceSender, "CS" },
        { StepType.CrossSequenceReceiver, "CS" },
        { StepType.CrossSequenceSenderGetter, "CS" },
        { StepType.CrossSequenceSenderSetter, "CS" },
        { StepType.CrossSequenceReceiverSetter, "CS" },
        { StepType.CrossSequenceReceiverGetter, "CS" }
    };
}
