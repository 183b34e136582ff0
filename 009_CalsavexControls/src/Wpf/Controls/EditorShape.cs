/*
 * Abstract Shape base for drag-and-drop editor items. It gives every shape a 100 by 100 size, a
 * fill stretch, rounded joins, a dark blue stroke two units wide and a white fill. Subclasses
 * supply identity, content, scale and original size, and implement Copy and ToDefaultSize.
 * IsPenNoOp and GetStrokeThickness report the stroke width that actually draws: zero when there is
 * no stroke brush or the thickness is NaN or within double epsilon of zero, and otherwise the
 * absolute thickness.
 */
using Calsavex.Controls.Wpf.Controls.DragAndDrop;
using Calsavex.Controls.Wpf.Controls.DragNDropEditor;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using Brushes = System.Windows.Media.Brushes;

namespace Calsavex.Controls.Wpf.Controls;

[System.Diagnostics.CodeAnalysis.SuppressMessage("Sonar Code Smell", "S101:Types should be named in camel case", Justification = "Existing Code")]
public abstract class EditorShape : Shape, IDragNDropEditorItem
{
    /// <summary>
    /// This is the machine epsilon of double, the gap between 1 and the next larger double.
    /// </summary>
    private const double DBL_EPSILON = 2.220446049250313e-16;
    public abstract DragNDropEditorItemId Id { get; }
    public abstract DragNDropEditorItemTypeId ItemType { get; }
    public abstract FrameworkElement Content { get; }
    public abstract double ScaleFactor { get; }
    public abstract double OriginalWidth { get; }
    public abstract double OriginalHeight { get; }

    protected EditorShape()
    {
        int DefaultControlDimension = 100;
        Width = DefaultControlDimension;
        Height = DefaultControlDimension;

        // Fill stretches the shape's geometry to the element's Width and Height, ignoring its
        // aspect ratio.
        Stretch = Stretch.Fill;
        StrokeLineJoin = PenLineJoin.Round;
        Stroke = Brushes.DarkBlue;
        StrokeThickness = 2;
        Fill = Brushes.White;
    }

    /// <summary>
    /// http://referencesource.microsoft.com/PresentationFramework/WPF/System/Windows/Shapes/Shape.cs.html#c8be1b64ba5e47b9
    /// </summary>
    public bool IsPenNoOp
    {
        get
        {
            double thickness = StrokeThickness;

            // For example, a thickness of 1e-17 counts as no pen, while -3 does not, and
            // GetStrokeThickness returns 3 for it.
            return Stroke is null || (double.IsNaN(thickness) || IsZero(thickness));
        }
    }

    public double GetStrokeThickness()
    {
        if (IsPenNoOp)
            return 0;
        else
            return Math.Abs(StrokeThickness);
    }

    public static bool IsZero(double d)
    {
        return Math.Abs(d) <= DBL_EPSILON;
    }

    public abstract IDragNDropEditorItem Copy();

    public abstract IDragNDropEditorItem ToDefaultSize();

    #region IDragNDropEditorItem Implementation

    public FrameworkElement Element
    {
        get { return this; }
    }

    double IDragNDropEditorItem.Width
    {
        get { return Width; }
    }

    double IDragNDropEditorItem.Height
    {
        get { return Height; }
    }
    #endregion IDragNDropEditorItem Implementation
}
