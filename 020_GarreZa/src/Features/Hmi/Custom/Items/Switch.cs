/*
 * Provides the editor's switch item, whose preview is a checked toggle button labelled On, centred
 * in the item and drawn with the product's foreground brush; Create and Copy build it, and Copy
 * gives it a fresh id with the current size.
 */
using Calsavex.Controls.Wpf.Controls.DragAndDrop;
using Calsavex.Controls.Wpf.Controls.DragNDropEditor;
using GarreZaStyling.Resources.Colors;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace GarreZa.Features.Hmi.Custom.Items
{
    /// <summary>
    /// Switch preview of the page editor, shown switched on.
    /// </summary>
    public class Switch : PreviewEditorItem
    {
        public const double DefaultWidth = 60;
        public const double DefaultHeight = 30;

        /// <summary>
        /// This constructor is public, while the shape items' constructors are internal. A new
        /// toggle button is built for every instance and passed to the base together with the 60 by
        /// 30 default size.
        /// </summary>
        public Switch(DragNDropEditorItemId id, double width, double height)
            : base(id, width, height, DefaultWidth, DefaultHeight, new ToggleButton
                {
                    IsChecked = true,
                    Content = "On",
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                    Foreground = BridelorBrushes.BridelorBrushForeground
                })
        {
        }

        public override DragNDropEditorItemTypeId ItemType { get; } = new(Guid.Parse("7d8ffa95-d70b-43bc-b36f-38f72496ae93"));

        public static Switch Create(DragNDropEditorItemId id, double width, double height)
        {
            return new(id, width, height);
        }

        public override IDragNDropEditorItem Copy()
        {
            return Create(new(Guid.NewGuid()), Width, Height);
        }
    }
}
