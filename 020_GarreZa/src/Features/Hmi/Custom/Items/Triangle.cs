/*
 * Describes the editor's triangle item: a PolygonDraw subclass with its own item type id, a 60 by
 * 60 default size, a factory, a copy that keeps the size under a new id, and three corner points.
 */
using Calsavex.Controls.Wpf.Controls.DragNDropEditor;
using Calsavex.Controls.Wpf.Controls.DragAndDrop;
using System.Windows;

namespace GarreZa.Features.Hmi.Custom.Items
{
    /// <summary>
    /// Triangle shape of the page editor.
    /// </summary>
    public class Triangle : PolygonDraw
    {
        public const double DefaultWidth = 60;
        public const double DefaultHeight = 60;

        internal Triangle(DragNDropEditorItemId id, double width, double height)
            : base(id, width, height, DefaultWidth, DefaultHeight)
        {
        }

        public override DragNDropEditorItemTypeId ItemType { get; } = new(Guid.Parse("af0dd412-5b09-446a-a25f-978f246ae1ce"));

        public static Triangle Create(DragNDropEditorItemId id, double width, double height)
        {
            return new(id, width, height);
        }

        public override IDragNDropEditorItem Copy()
        {
            return Create(new(Guid.NewGuid()), Width, Height);
        }

        /// <summary>
        /// The apex sits at the horizontal centre, inset from the top, and the base corners are
        /// inset from the bottom; inset 2 on 60 by 60 gives (30,2), (58,58), (2,58).
        /// </summary>
        protected override Point[] GetCorners(double inset, double width, double height) =>
            [new(width / 2, inset), new(width - inset, height - inset), new(inset, height - inset)];
    }
}
