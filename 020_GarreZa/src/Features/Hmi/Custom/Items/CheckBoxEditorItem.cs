/*
 * Shows a placeholder check box in the drag-and-drop editor: a disabled, checked box centred on a
 * coloured single-cell grid, set as the container's content. The constructor that takes an id and
 * a size, which Create calls, records the id, type id and original size, then builds the visual.
 * Copy returns a new item with a fresh Guid at the current Width and Height. ToDefaultSize sets
 * this instance to 30 by 30 and returns it.
 */
using Calsavex.Controls.Wpf.Controls;
using Calsavex.Controls.Wpf.Controls.DragAndDrop;
using Calsavex.Controls.Wpf.Controls.DragNDropEditor;
using GarreZaStyling.Resources.Colors;
using System.Windows;
using System.Windows.Controls;

namespace GarreZa.Features.Hmi.Custom.Items
{
    public class CheckBoxEditorItem : EditorItemContainer
    {
        #region Constructors

        /// <summary>
        /// Builds the visual only, so Id, ScaleFactor and the original sizes keep their default
        /// values.
        /// </summary>
        public CheckBoxEditorItem()
        {
            InitContent();
        }

        public const double DefaultWidth = 30;
        public const double DefaultHeight = 30;

        public CheckBoxEditorItem(DragNDropEditorItemId id, double width, double height)
        {
            ItemType = new(Guid.Parse("00234646-96b1-4e8d-8d20-20f5bc71a760"));
            Id = id;
            ScaleFactor = 1;
            // The original size is fixed here, while Width and Height can change later through
            // ToDefaultSize.
            OriginalWidth = width;
            OriginalHeight = height;
            Width = width;
            Height = height;

            InitContent();
        }

        #endregion Constructors

        #region Public Property

        public override DragNDropEditorItemId Id { get; }

        public override DragNDropEditorItemTypeId ItemType { get; } = new(Guid.Parse("00234646-96b1-4e8d-8d20-20f5bc71a760"));

        public override double ScaleFactor { get; }

        public override double OriginalWidth { get; }

        public override double OriginalHeight { get; }

        #endregion Public Property

        #region Private Property

        private CheckBox _content = null!;

        #endregion Private Property

        public static CheckBoxEditorItem Create(DragNDropEditorItemId id, double width, double height)
        {
            return new(id, width, height);
        }

        public override IDragNDropEditorItem Copy()
        {
            // Uses the current size, not the original one, and a new Guid so the copy has its own
            // identity.
            return Create(new(Guid.NewGuid()), Width, Height);
        }

        public override IDragNDropEditorItem ToDefaultSize()
        {
            // The original size is left unchanged, so it still reports the size given at
            // construction.
            Width = DefaultWidth;
            Height = DefaultHeight;

            return this;
        }

        #region Non Public

        private void InitContent()
        {
            // The box is disabled and always shown checked, so in the editor it is only a picture
            // of a check box.
            _content = new()
            {
                IsEnabled = false,
                IsChecked = true,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                Foreground = BridelorBrushes.BridelorBrushForeground
            };

            // One row and one column. The grid's background colours the whole item around the
            // centred box.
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

        #endregion Non Public
    }
}
