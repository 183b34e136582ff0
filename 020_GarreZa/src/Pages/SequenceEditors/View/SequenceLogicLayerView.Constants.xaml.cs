/*
 * Defines fixed connector points for diagram shapes and groups them into one array per shape kind.
 * Each point is in a unit square, where x 0 is the left edge, x 1 the right edge, y 0 the top edge
 * and y 1 the bottom edge. Edge points sit at 0.2, 0.5 and 0.8 along a side. Several arrays share
 * the same points. The file also declares a private shape style enum and a public delegate that
 * builds a RadButton from a string.
 */
using Bridelor.Core;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.Diagrams;
using Calsavex.Wpf.View;
using Telerik.Windows;
using Telerik.Windows.Diagrams.Core;
using Microsoft.Win32;
using Telerik.Windows.Controls;
using System;

namespace GarreZa.Pages.SequenceEditors.View;

public partial class SequenceLogicLayerView : IBridelorSequenceEditor
{
    #region ─────────────── constant data ───────────────
    /// <summary>
    /// The top edge has three points at x 0.2, 0.5 and 0.8. The bottom, right and left groups below
    /// repeat that spacing on their own sides.
    /// </summary>
    private static readonly ConnectorInfo topLeft = new ConnectorInfo(nameof(topLeft), new Point(0.2, 0));
    private static readonly ConnectorInfo top = new ConnectorInfo(nameof(top), new Point(0.5, 0));
    private static readonly ConnectorInfo topRight = new ConnectorInfo(nameof(topRight), new Point(0.8, 0));

    private static readonly ConnectorInfo bottomLeft = new ConnectorInfo(nameof(bottomLeft), new Point(0.2, 1));
    private static readonly ConnectorInfo bottom = new ConnectorInfo(nameof(bottom), new Point(0.5, 1));
    private static readonly ConnectorInfo bottomRight = new ConnectorInfo(nameof(bottomRight), new Point(0.8, 1));

    private static readonly ConnectorInfo rightTop = new ConnectorInfo(nameof(rightTop), new Point(1, 0.2));
    private static readonly ConnectorInfo right = new ConnectorInfo(nameof(right), new Point(1, 0.5));
    private static readonly ConnectorInfo rightBottom = new ConnectorInfo(nameof(rightBottom), new Point(1, 0.8));

    private static readonly ConnectorInfo leftTop = new ConnectorInfo(nameof(leftTop), new Point(0, 0.2));
    private static readonly ConnectorInfo left = new ConnectorInfo(nameof(left), new Point(0, 0.5));
    private static readonly ConnectorInfo leftBottom = new ConnectorInfo(nameof(leftBottom), new Point(0, 0.8));

    /// <summary>
    /// These are the midpoints of the diamond's sides. For example, the side from top (0.5, 0) to
    /// left (0, 0.5) has its midpoint at (0.25, 0.25).
    /// </summary>
    private static readonly ConnectorInfo rhombusTopLeft = new ConnectorInfo(nameof(rhombusTopLeft), new Point(0.25, 0.25));
    private static readonly ConnectorInfo rhombusTopRight = new ConnectorInfo(nameof(rhombusTopRight), new Point(0.75, 0.25));
    private static readonly ConnectorInfo rhombusBottomLeft = new ConnectorInfo(nameof(rhombusBottomLeft), new Point(0.25, 0.75));
    private static readonly ConnectorInfo rhombusBottomRight = new ConnectorInfo(nameof(rhombusBottomRight), new Point(0.75, 0.75));

    /// <summary>
    /// Math.Sqrt(.5 * .5 / 2) is about 0.3536, so this point is about (0.854, 0.146). That is 45
    /// degrees up and to the right on the circle of radius 0.5 centred at (0.5, 0.5).
    /// </summary>
    private static readonly ConnectorInfo unitCircleTopRight = new ConnectorInfo(nameof(unitCircleTopRight),
        new Point(
            0.5 + Math.Sqrt(.5 * .5 / 2),
            0.5 - Math.Sqrt(.5 * .5 / 2)));
    private static readonly ConnectorInfo unitCircleBottomRight = new ConnectorInfo(nameof(unitCircleBottomRight),
        new Point(
            0.5 + Math.Sqrt(.5 * .5 / 2),
            0.5 + Math.Sqrt(.5 * .5 / 2)));

    /// <summary>
    /// Pfeil mit einer Spitze der Höhe 0.3 mit Pfeilspitzenwinkel von 60°
    /// </summary>
    private static readonly ConnectorInfo rightArrowTopRight = new ConnectorInfo(nameof(rightArrowTopRight),
        new Point(
            1 - .3 / Math.Tan(Math.PI / 3),
            .2));
    /// <summary>
    /// This uses the same x as rightArrowTopRight: 1 - 0.3 / tan(60°) = 1 - 0.3 / 1.732 ≈ 0.827.
    /// Only y changes, from 0.2 to 0.8.
    /// </summary>
    private static readonly ConnectorInfo rightArrowBottomRight = new ConnectorInfo(nameof(rightArrowBottomRight),
        new Point(
            1 - .3 / Math.Tan(Math.PI / 3),
            .8));
    #endregion ─────────────── constant data ───────────────

    /// <summary>
    /// These are twelve points, three on each side.
    /// </summary>
    private static readonly ConnectorInfo[] RectangleShapeConnectors = { topLeft, top, topRight, bottomLeft, bottom, bottomRight, rightTop, right, rightBottom, leftTop, left, leftBottom };


    /// <summary>
    /// These are the four corners of the diamond plus the four side midpoints.
    /// </summary>
    private static readonly ConnectorInfo[] RhombusShapeConnectors = { rhombusBottomLeft, rhombusBottomRight, rhombusTopLeft, rhombusTopRight, top, bottom, left, right };

    /// <summary>
    /// Only right (1, 0.5) is used at x 1 here. The two arrow points near x 0.827 stand in for
    /// topRight and bottomRight.
    /// </summary>
    private static readonly ConnectorInfo[] RightArrowShapeConnectors = { topLeft, top, bottomLeft, bottom, right, leftTop, left, leftBottom, rightArrowTopRight, rightArrowBottomRight };

    /// <summary>
    /// This set mirrors the arrow set, but uses the two 45-degree circle points instead of the
    /// arrow points.
    /// </summary>
    private static readonly ConnectorInfo[] TimerShapeConnectors = { topLeft, top, bottomLeft, bottom, right, leftTop, left, leftBottom, unitCircleBottomRight, unitCircleTopRight };

    private static readonly ConnectorInfo[] HexagonShapeConnectors = { top, bottom, left, right, topLeft, topRight, bottomLeft, bottomRight };


    /// <summary>
    /// Unlike the rectangle set, this set leaves out rightTop and leftTop.
    /// </summary>
    private static readonly ConnectorInfo[] LoopShapeConnectors = { topLeft, top, topRight, bottomLeft, bottom, bottomRight, right, rightBottom, left, leftBottom };


    private enum ShapeStyle
    {
        errorShape,
        startShape,
        endOfCycleShape,
        defaultShape,
    };

    /// <summary>
    /// ConnectorInfo is a struct, so each array element is its own copy of the static field's
    /// value.
    /// </summary>
    private struct ConnectorInfo
    {
        public string Name;
        public Point Point;
        public ConnectorInfo(string name, Point point)
        {
            Name = name;
            Point = point;
        }
    }


    /// <summary>
    /// The delegate takes one string, named contend, and returns a RadButton.
    /// </summary>
    public delegate RadButton ConnectionContentCreaton(string contend);
}
