/*
 * Shows a placeholder button in the drag-and-drop editor: a disabled "Button" text block centred
 * on a coloured single-cell grid, set as the container's content. The constructor that takes an id
 * and a size, which Create calls, records the id, type id and original size before building the
 * visual. Copy makes a new item with a fresh id at the current size, and ToDefaultSize resizes
 * this instance in place. ButtonText reads and writes the inner text block, so it works only after
 * InitContent has run, which both constructors do.
 */
using Calsavex.Controls.Wpf.Controls;
using Calsavex.Controls.Wpf.Controls.DragAndDrop;
using Calsavex.Controls.Wpf.Controls.DragNDropEditor;
using GarreZaStyling.Resources.Colors;
using System.Windows;
using System.Windows.Controls;

namespace GarreZa.Features.Hmi.Custom.Items
{
    public class ButtonEditorItem : EditorItemContainer
    {
        #region Constructors

        /// <summary>
        /// Builds only the visual, so Id keeps its default value and ScaleFactor and the original
        /// sizes stay 0.
        /// </summary>
        public ButtonEditorItem()
        {
            InitContent();
        }

        public const double DefaultWidth = 100;
        public const double DefaultHeight = 35;
        public ButtonEditorItem(DragNDropEditorItemId id, double width, double height)
        {
            ItemType = new(Guid.Parse("ed77321c-0768-41aa-b1fe-390922e1a88e"));
            Id = id;
            ScaleFactor = 1;
            // The original size keeps the size given here, while Width and Height can change later
            // through ToDefaultSize.
            OriginalWidth = width;
            OriginalHeight = height;
            Width = width;
            Height = height;

            InitContent();
        }

        #endregion Constructors

        #region Public Property

        public override DragNDropEditorItemId Id { get; }

        public override DragNDropEditorItemTypeId ItemType { get; } = new(Guid.Parse("ed77321c-0768-41aa-b1fe-390922e1a88e"));

        public override double ScaleFactor { get; }

        public override double OriginalWidth { get; }

        public override double OriginalHeight { get; }

        #endregion Public Property

        #region Private Property

        private TextBlock _content = null!;

        #endregion Private Property

        public static ButtonEditorItem Create(DragNDropEditorItemId id, double width, double height)
        {
            return new(id, width, height);
        }

        public override IDragNDropEditorItem Copy()
        {
            // The copy gets a new Guid and the current Width and Height. Its text starts again at
            // "Button" because the constructor rebuilds the content.
            return Create(new(Guid.NewGuid()), Width, Height);
        }

        public override IDragNDropEditorItem ToDefaultSize()
        {
            // Only Width and Height change, to 100 by 35. The original sizes stay as they were,
            // and the same instance is returned.
            Width = DefaultWidth;
            Height = DefaultHeight;

            return this;
        }

        public string ButtonText
        {
            get => _content.Text;
            set => _content.Text = value;
        }

        #region Off

        private void InitContent()
        {
            // The text block is disabled and centred in the grid cell, so it is only displayed and
            // takes no input.
            _content = new()
            {
                IsEnabled = false,
                Text = "Button",
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                Foreground = BridelorBrushes.BridelorBrushForeground
            };

            // Grid with one row and one column whose background fills the item behind the text.
            Grid container = new()
            {
                IsEnabled = false
            };
            container.ColumnDefinitions.Add(new());
            container.RowDefinitions.Add(new());
            container.Background = BridelorBrushes.BridelorBrushMouseOver;

            Grid.SetColumn(_content, 0);
            Grid.SetRow(_content, 0);

            container.Children.Add(_content);

            Content = container;
        }

        #endregion Off
    }
}
