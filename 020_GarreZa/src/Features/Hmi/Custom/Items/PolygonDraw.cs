using Calsavex.Controls.Wpf.Controls;
using Calsavex.Controls.Wpf.Controls.DragNDropEditor;
using Calsavex.Controls.Wpf.Controls.DragAndDrop;
using System.Windows;
using System.Windows.Media;
using GarreZaStyling.Resources.Colors;

namespace GarreZa.Features.Hmi.Custom.Items
{
    /// <summary>
    /// A shape drawn like EllipseDraw whose outline is a closed polygon through the corners a
    /// subclass gives for its size (the triangle, hexagon and rectangle of the page editor).
    /// </summary>
    public abstract class PolygonDraw : EditorShape
    {
        protected PolygonDraw(DragNDropEditorItemId id, double width, double height, double defaultWidth, double defaultHeight)
        {
            Id = id;
            ScaleFactor = 1;
            OriginalWidth = width;
            OriginalHeight = height;
            Width = width;
            Height = height;
            _defaultWidth = defaultWidth;
            _defaultHeight = defaultHeight;
            // The shape serves as its own content for the editor.
            Content = this;
            Stroke = BridelorBrushes.BridelorBorderBrushSelected;
            Fill = BridelorBrushes.BridelorBrushMouseOver;
        }

        private readonly double _defaultWidth;
        private readonly double _defaultHeight;

        public override DragNDropEditorItemId Id { get; }

        public override FrameworkElement Content { get; }

        public override double ScaleFactor { get; }

        public override double OriginalWidth { get; }

        public override double OriginalHeight { get; }

        protected override Geometry DefiningGeometry
        {
            get
            {
                // The stroke is drawn centred on the outline, so the corners are inset by half its
                // thickness, as EllipseDraw offsets its rect.
                Point[] corners = GetCorners(GetStrokeThickness() / 2, OriginalWidth, OriginalHeight);

                StreamGeometry geometry = new();
                using (StreamGeometryContext context = geometry.Open())
                {
                    context.BeginFigure(corners[0], true, true);
                    context.PolyLineTo(corners[1..], true, true);
                }

                return geometry;
            }
        }

        protected abstract Point[] GetCorners(double inset, double width, double height);

        /// <summary>
        /// Only Width and Height change, and the same instance is returned.
        /// </summary>
        public override IDragNDropEditorItem ToDefaultSize()
        {
            Width = _defaultWidth;
            Height = _defaultHeight;

            return this;
        }
    }
}
