/*
 * Draws an ellipse as a drag-and-drop editor shape. The ellipse is built from a rectangle stored
 * at construction, and DefiningGeometry and RenderedGeometry each create a new EllipseGeometry
 * from it on every read. The rectangle is offset by half of GetStrokeThickness(), which keeps the
 * outer half of the stroke inside the element at the left and top. Create, which Copy also calls,
 * uses the internal constructor that sets the size and makes the shape its own Content.
 */
using Calsavex.Controls.Wpf.Controls;
using Calsavex.Controls.Wpf.Controls.DragNDropEditor;
using Calsavex.Controls.Wpf.Controls.DragAndDrop;
using System.Windows;
using System.Windows.Media;
using GarreZaStyling.Resources.Colors;

namespace GarreZa.Features.Hmi.Custom.Items
{
    public class EllipseDraw : EditorShape
    {
        #region Constructors

        /// <summary>
        /// Gets a new random id and a 100 by 100 rectangle but sets neither Width nor Height, and
        /// leaves Content null.
        /// </summary>
        public EllipseDraw()
        {
            const int width = 100;
            const int height = 100;
            Id = new(Guid.NewGuid());
            ScaleFactor = 1;
            OriginalWidth = width;
            OriginalHeight = height;

            double strokeThickness = GetStrokeThickness() / 2;

            // Example: with a stroke thickness of 4 the rectangle is (2, 2, 100, 100), so the
            // ellipse's bounds start 2 units in.
            _rect = new(strokeThickness, strokeThickness, width, height);
            Stroke = BridelorBrushes.BridelorBorderBrushSelected;
            Fill = BridelorBrushes.BridelorBrushMouseOver;
        }

        public const double DefaultWidth = 60;
        public const double DefaultHeight = 60;
        internal EllipseDraw(DragNDropEditorItemId id, double width, double height)
        {
            ItemType = new(Guid.Parse("5b84c683-0821-481d-886f-2f463600af60"));
            Id = id;
            ScaleFactor = 1;
            OriginalWidth = width;
            OriginalHeight = height;
            Width = width;
            Height = height;

            double strokeThickness = GetStrokeThickness() / 2;

            // The rectangle is fixed here. Later changes to Width or Height, as in ToDefaultSize,
            // do not change the ellipse geometry.
            _rect = new(strokeThickness, strokeThickness, width, height);
            // The shape is its own content, so the editor places this element directly.
            Content = this;
            Stroke = BridelorBrushes.BridelorBorderBrushSelected;
            Fill = BridelorBrushes.BridelorBrushMouseOver;
        }

        #endregion Constructors

        #region Public Property

        public override DragNDropEditorItemId Id { get; }

        public override DragNDropEditorItemTypeId ItemType { get; } = new(Guid.Parse("5b84c683-0821-481d-886f-2f463600af60"));

        public override FrameworkElement Content { get; }

        public override double ScaleFactor { get; }

        public override double OriginalWidth { get; }

        public override double OriginalHeight { get; }

        public override Geometry RenderedGeometry
        {
            get
            {
                return GetGeometry();
            }
        }

        /// <summary>
        /// The identity transform means the rendered geometry is the rectangle-based ellipse with
        /// no further transform.
        /// </summary>
        public override Transform GeometryTransform => Transform.Identity;

        protected override Geometry DefiningGeometry
        {
            get
            {
                return GetGeometry();
            }
        }

        #endregion Public Property

        #region Private Property

        private Rect _rect = Rect.Empty;

        #endregion Private Property

        #region Public Methods

        public static EllipseDraw Create(DragNDropEditorItemId id, double width, double height)
        {
            return new(id, width, height);
        }

        public override IDragNDropEditorItem Copy()
        {
            // The copy gets a new Guid and the current Width and Height, which also size its
            // ellipse rectangle.
            return Create(new(Guid.NewGuid()), Width, Height);
        }

        public override IDragNDropEditorItem ToDefaultSize()
        {
            // Changes Width and Height to 60 by 60 on this instance and returns it. The stored
            // rectangle keeps its earlier size.
            Width = DefaultWidth;
            Height = DefaultHeight;

            return this;
        }

        #endregion Public Methods

        #region Off

        private EllipseGeometry GetGeometry()
        {
            return new(_rect);
        }

        #endregion Off
    }
}
