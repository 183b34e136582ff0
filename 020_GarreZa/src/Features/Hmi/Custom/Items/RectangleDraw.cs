/*
 * Describes the editor's rectangle item: a PolygonDraw subclass with its own item type id, a 60 by
 * 50 default size, a factory, a copy that keeps the size under a new id, and the four corners it
 * hands to the base class.
 */
using Calsavex.Controls.Wpf.Controls.DragNDropEditor;
using Calsavex.Controls.Wpf.Controls.DragAndDrop;
using System.Windows;

namespace GarreZa.Features.Hmi.Custom.Items
{
    /// <summary>
    /// Rectangle shape of the page editor.
    /// </summary>
    public class RectangleDraw : PolygonDraw
    {
        public const double DefaultWidth = 60;
        public const double DefaultHeight = 50;

        internal RectangleDraw(DragNDropEditorItemId id, double width, double height)
            : base(id, width, height, DefaultWidth, DefaultHeight)
        {
        }

        public override DragNDropEditorItemTypeId ItemType { get; } = new(Guid.Parse("583c80f5-46f2-46b7-a0ea-af5bca52a4dd"));

        public static RectangleDraw Create(DragNDropEditorItemId id, double width, double height)
        {
            return new(id, width, height);
        }

        public override IDragNDropEditorItem Copy()
        {
            return Create(new(Guid.NewGuid()), Width, Height);
        }

        /// <summary>
        /// Corners run top-left, top-right, bottom-right, bottom-left, each pulled in by inset;
        /// inset 2 on 60 by 50 gives (2,2), (58,2), (58,48), (2,48).
        /// </summary>
        protected override Point[] GetCorners(double inset, double width, double height) =>
            [new(inset, inset), new(width - inset, inset), new(width - inset, height - inset), new(inset, height - inset)];
    }
}
