/*
 * The hexagon item of the page editor. PolygonDraw draws its outline through the six corners that
 * GetCorners returns, and Create and Copy build new instances.
 */
using Calsavex.Controls.Wpf.Controls.DragNDropEditor;
using Calsavex.Controls.Wpf.Controls.DragAndDrop;
using System.Windows;

namespace GarreZa.Features.Hmi.Custom.Items
{
    /// <summary>
    /// Hexagon shape of the page editor.
    /// </summary>
    public class Hexagon : PolygonDraw
    {
        /// <summary>
        /// ToDefaultSize sets the item back to these 60 by 60 units.
        /// </summary>
        public const double DefaultWidth = 60;
        public const double DefaultHeight = 60;

        internal Hexagon(DragNDropEditorItemId id, double width, double height)
            : base(id, width, height, DefaultWidth, DefaultHeight)
        {
        }

        /// <summary>
        /// The same type id for every hexagon, copies included.
        /// </summary>
        public override DragNDropEditorItemTypeId ItemType { get; } = new(Guid.Parse("1ede9be3-4fa0-409e-b1bc-66ed1ddfd620"));

        public static Hexagon Create(DragNDropEditorItemId id, double width, double height)
        {
            return new(id, width, height);
        }

        public override IDragNDropEditorItem Copy()
        {
            // The copy gets a new random id and takes the current Width and Height as its original
            // size.
            return Create(new(Guid.NewGuid()), Width, Height);
        }

        /// <summary>
        /// The corners run clockwise from the top left: a flat top and bottom between the quarter
        /// widths, and points at half height on the left and right. For width 60, height 60 and
        /// inset 1 they are (15,1), (45,1), (59,30), (45,59), (15,59) and (1,30).
        /// </summary>
        protected override Point[] GetCorners(double inset, double width, double height) =>
            [new(width / 4, inset), new(width * 3 / 4, inset), new(width - inset, height / 2),
             new(width * 3 / 4, height - inset), new(width / 4, height - inset), new(inset, height / 2)];
    }
}
