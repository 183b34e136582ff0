/*
 * The label item of the page editor. It hands a TextBlock with the fixed text "Label" to
 * PreviewEditorItem, which shows it centred on a disabled grid with the editor's background brush.
 * Create and Copy build new instances.
 */
using Calsavex.Controls.Wpf.Controls.DragAndDrop;
using Calsavex.Controls.Wpf.Controls.DragNDropEditor;
using GarreZaStyling.Resources.Colors;
using System.Windows;
using System.Windows.Controls;

namespace GarreZa.Features.Hmi.Custom.Items
{
    /// <summary>
    /// Label preview of the page editor: a text on the item's background.
    /// </summary>
    public class LabelEditorItem : PreviewEditorItem
    {
        /// <summary>
        /// ToDefaultSize sets the item back to 100 by 40 units.
        /// </summary>
        public const double DefaultWidth = 100;
        public const double DefaultHeight = 40;

        /// <summary>
        /// The text is centred on both axes, so it stays in the middle when the item is resized.
        /// </summary>
        public LabelEditorItem(DragNDropEditorItemId id, double width, double height)
            : base(id, width, height, DefaultWidth, DefaultHeight, new TextBlock
                {
                    Text = "Label",
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                    Foreground = BridelorBrushes.BridelorBrushForeground
                })
        {
        }

        /// <summary>
        /// The same type id for every label item, copies included.
        /// </summary>
        public override DragNDropEditorItemTypeId ItemType { get; } = new(Guid.Parse("8d49c9a3-4297-4b04-9acd-60fbd639cbe3"));

        public static LabelEditorItem Create(DragNDropEditorItemId id, double width, double height)
        {
            return new(id, width, height);
        }

        /// <summary>
        /// The copy gets a new random id, keeps the current Width and Height as its original size,
        /// and builds its own TextBlock.
        /// </summary>
        public override IDragNDropEditorItem Copy()
        {
            return Create(new(Guid.NewGuid()), Width, Height);
        }
    }
}
