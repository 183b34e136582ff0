using Calsavex.Controls.Wpf.Controls;
using Calsavex.Controls.Wpf.Controls.DragAndDrop;
using Calsavex.Controls.Wpf.Controls.DragNDropEditor;
using GarreZaStyling.Resources.Colors;
using System.Windows;
using System.Windows.Controls;

namespace GarreZa.Features.Hmi.Custom.Items
{
    /// <summary>
    /// An element preview of the page editor (label, switch, input, image view), shown like the
    /// checkbox preview: disabled, so it does not react to input, on a single-cell grid that
    /// paints the background.
    /// </summary>
    public abstract class PreviewEditorItem : EditorItemContainer
    {
        protected PreviewEditorItem(DragNDropEditorItemId id, double width, double height, double defaultWidth, double defaultHeight, FrameworkElement preview)
        {
            Id = id;
            ScaleFactor = 1;
            OriginalWidth = width;
            OriginalHeight = height;
            Width = width;
            Height = height;
            _defaultWidth = defaultWidth;
            _defaultHeight = defaultHeight;
            Preview = preview;

            Grid container = new()
            {
                IsEnabled = false,
                Background = BridelorBrushes.BridelorBrushMouseOver
            };
            container.Children.Add(preview);
            Content = container;
        }

        private readonly double _defaultWidth;
        private readonly double _defaultHeight;

        public override DragNDropEditorItemId Id { get; }

        public override double ScaleFactor { get; }

        public override double OriginalWidth { get; }

        public override double OriginalHeight { get; }

        protected FrameworkElement Preview { get; }

        /// <summary>
        /// Only Width and Height change; the same instance is returned.
        /// </summary>
        public override IDragNDropEditorItem ToDefaultSize()
        {
            Width = _defaultWidth;
            Height = _defaultHeight;

            return this;
        }
    }
}
