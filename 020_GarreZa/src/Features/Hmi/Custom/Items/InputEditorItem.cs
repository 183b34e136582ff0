/*
 * The input field item of the page editor. It hands a TextBox showing "0" to PreviewEditorItem,
 * which puts it on a disabled background grid, so it cannot be typed into while the page is
 * designed.
 */
using Calsavex.Controls.Wpf.Controls.DragAndDrop;
using Calsavex.Controls.Wpf.Controls.DragNDropEditor;
using GarreZaStyling.Resources.Colors;
using System.Windows;
using System.Windows.Controls;

namespace GarreZa.Features.Hmi.Custom.Items
{
    /// <summary>
    /// Input field preview of the page editor.
    /// </summary>
    public class InputEditorItem : PreviewEditorItem
    {
        /// <summary>
        /// ToDefaultSize sets the item back to 100 by 30 units.
        /// </summary>
        public const double DefaultWidth = 100;
        public const double DefaultHeight = 30;

        /// <summary>
        /// The text is fixed at "0" and only stands in for the value shown at run time.
        /// </summary>
        public InputEditorItem(DragNDropEditorItemId id, double width, double height)
            : base(id, width, height, DefaultWidth, DefaultHeight, new TextBox
                {
                    Text = "0",
                    VerticalAlignment = VerticalAlignment.Center,
                    Foreground = BridelorBrushes.BridelorBrushForeground
                })
        {
        }

        /// <summary>
        /// The same type id for every input item, copies included.
        /// </summary>
        public override DragNDropEditorItemTypeId ItemType { get; } = new(Guid.Parse("1bde6196-0b21-42b2-9338-19c54058c144"));

        public static InputEditorItem Create(DragNDropEditorItemId id, double width, double height)
        {
            return new(id, width, height);
        }

        public override IDragNDropEditorItem Copy()
        {
            // The copy gets a new random id and keeps the current size. Its TextBox is built anew,
            // so it shows "0" again.
            return Create(new(Guid.NewGuid()), Width, Height);
        }
    }
}
