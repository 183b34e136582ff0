/*
 * Shows a placeholder gauge in the drag-and-drop editor: an icon over a value label, on a grid
 * with three rows. The constructor that takes an id and a size, which Create calls, records the
 * id, type id and original size, then builds the layout in InitContent. The icon path is parsed
 * from path markup into a fixed 50 by 50 canvas, and a Viewbox stretches it to fill the top row. A
 * second Viewbox stretches the "100" text to fill its cell. Copy and ToDefaultSize behave as in
 * the other editor items, using a 200 by 200 default.
 */
using Calsavex.Controls.Wpf.Controls;
using Calsavex.Controls.Wpf.Controls.DragAndDrop;
using Calsavex.Controls.Wpf.Controls.DragNDropEditor;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Path = System.Windows.Shapes.Path;

namespace GarreZa.Features.Hmi.Custom.Items
{
    public class GaugeEditorItem : EditorItemContainer
    {
        #region Constructors

        /// <summary>
        /// Builds the layout only, so Id, ScaleFactor and the original sizes keep their default
        /// values.
        /// </summary>
        public GaugeEditorItem()
        {
            InitContent();
        }

        public const double DefaultWidth = 200;
        public const double DefaultHeight = 200;

        public GaugeEditorItem(DragNDropEditorItemId id, double width, double height)
        {
            ItemType = new(Guid.Parse("75560dcd-bd2c-4eba-9906-f06c42bdac9c"));
            Id = id;
            ScaleFactor = 1;
            OriginalWidth = width;
            OriginalHeight = height;
            // Sets the original size and the current size to the same values. ToDefaultSize later
            // changes only Width and Height.
            Width = width;
            Height = height;

            InitContent();
        }

        #endregion Constructors

        #region Public Property

        public override DragNDropEditorItemId Id { get; }
        public override DragNDropEditorItemTypeId ItemType { get; } = new(Guid.Parse("75560dcd-bd2c-4eba-9906-f06c42bdac9c"));
        public override double ScaleFactor { get; }

        public override double OriginalWidth { get; }

        public override double OriginalHeight { get; }

        #endregion Public Property

        #region Private Property

        private Viewbox _content = null!;

        #endregion Private Property

        public static GaugeEditorItem Create(DragNDropEditorItemId id, double width, double height)
        {
            return new(id, width, height);
        }

        public override IDragNDropEditorItem Copy()
        {
            // The copy gets a new Guid and the current Width and Height. Its content is rebuilt
            // from scratch by the constructor.
            return Create(new(Guid.NewGuid()), Width, Height);
        }

        public override IDragNDropEditorItem ToDefaultSize()
        {
            // Sets this instance to 200 by 200 and returns it. The original size is left as it
            // was.
            Width = DefaultWidth;
            Height = DefaultHeight;

            return this;
        }

        #region Off

        private void InitContent()
        {
            // With Stretch.Fill the path scales its geometry to exactly 50 by 50, whatever
            // coordinates the markup uses.
            Path pathElement = new()
            {
                Width = 50,
                Height = 50,
                Data = GetGeometry(),
                Fill = Brushes.White,
                Stretch = Stretch.Fill,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };

            // The canvas gives the Viewbox a fixed 50 by 50 child, so the Viewbox can scale the
            // icon as a single unit.
            Canvas iconCanvas = new()
            {
                Width = 50,
                Height = 50,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch,
            };

            iconCanvas.Children.Add(pathElement);

            // The Viewbox stretches the canvas to fill row 0, minus a 2-unit margin. Width and
            // height scale separately, so the icon can distort. Its IsEnabled = true has no effect
            // inside the disabled grid, because WPF turns off a child when its parent is disabled.
            _content = new()
            {
                Margin = new(2),
                IsEnabled = true,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch,
                Stretch = Stretch.Fill,

                Child = iconCanvas
            };

            TextBlock labelTextBlock = new()
            {
                Text = "100",
                Background = Brushes.LightGray,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
            // Stretches the label text to fill its cell, so the text grows and shrinks with the
            // item.
            Viewbox labelContainer = new()
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch,
                Stretch = Stretch.Fill,

                Child = labelTextBlock
            };

            Grid container = new()
            {
                Background = Brushes.Gray,
                IsEnabled = false
            };

            container.ColumnDefinitions.Add(new());
            // The row heights are in a 10:1:4 ratio. Example: at a height of 200 the rows are
            // about 133.3, 13.3 and 53.3 units, so the middle row is an empty gap.
            container.RowDefinitions.Add(new()
            {
                Height = new(10, GridUnitType.Star)
            });
            container.RowDefinitions.Add(new()
            {
                Height = new(1, GridUnitType.Star)
            });
            container.RowDefinitions.Add(new()
            {
                Height = new(4, GridUnitType.Star)
            });

            Grid.SetColumn(_content, 0);
            Grid.SetRow(_content, 0);

            // Only one column exists. WPF clamps a column index past the last column, so the label
            // appears in column 0 of row 2.
            Grid.SetColumn(labelContainer, 2);
            Grid.SetRow(labelContainer, 2);

            container.Children.Add(_content);
            container.Children.Add(labelContainer);

            // The item's own background sits behind the grey grid.
            Background = Brushes.Beige;
            Content = container;
        }

        private Geometry GetGeometry()
        {
            // The path markup is parsed again on every call. Geometry.Parse throws a
            // FormatException if the string is not valid.
            const string gaugeIconPathData = @"M 37.9476,49.0046C 35.7384,49.0046 33.9476,47.2137 33.9476,45.0046C 33.9476,42.7955 35.7384,41.0046 37.9476,41.0046C 38.701,41.0046 39.4058,41.2129 40.0074,41.5751L 45.9476,45.0046L 40.0073,48.4342C 39.4057,48.7963 38.701,49.0046 37.9476,49.0046 Z M 38,23C 49.0457,23 58,31.9543 58,43L 58,46L 48,46L 48,43C 48,37.4772 43.5228,33 38,33C 32.4771,33 28,37.4772 28,43L 28,46L 18,46L 18,43C 18,31.9543 26.9543,23 38,23 Z M 55,43C 55,38.6711 53.3819,34.7201 50.7177,31.7188L 47.8827,34.5538C 49.8262,36.8258 51,39.7758 51,43L 55,43 Z M 26.7159,30.2849L 29.5508,33.1198C 31.5805,31.3825 34.1519,30.2597 36.9766,30.0397L 36.9766,26.0303C 33.0485,26.2636 29.4794,27.8306 26.7159,30.2849 Z M 46.4702,33.1379L 49.3048,30.3033C 46.5275,27.8287 42.933,26.2517 38.9766,26.0276L 38.9766,30.0362C 41.8295,30.2481 44.4261,31.3807 46.4702,33.1379 Z M 21,43L 25,43C 25,39.7658 26.181,36.8075 28.1353,34.5328L 25.3007,31.6981C 22.6255,34.7019 21,38.6612 21,43 Z ";

            return Geometry.Parse(gaugeIconPathData);
        }

        #endregion Off
    }
}
