/*
 * Builds the Telerik grid columns and header styles for the operand table. It makes three fixed
 * read-only columns for number, step name and a hidden info text. It makes one column per zone,
 * bound to that zone's slot in each row's ZoneValues through SystemLayerOperandConverter. Zone
 * header styles start from a named style resource of the given user control, are colored by zone
 * type and are rotated upright. It also turns a pressed key into an operand code.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Bridelor.Project.Model.Types;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using GarreZa.Features.SystemLayer.View.StepColors;

namespace GarreZa.Features.SystemLayer.View
{
    internal static class OperandTableHelper
    {
        /// <summary>
        /// This sizes the array in CreateFixedDefaultOperandColumns, so it must match the number of
        /// columns filled in there.
        /// </summary>
        public static readonly int CountFixedColumns = 3;

        public static GridViewDataColumn[] CreateFixedDefaultOperandColumns()
        {
            var fixedColumns = new GridViewDataColumn[CountFixedColumns];

            // Only the number column is fixed at width 30 and cannot be resized. It shares
            // StepCellStyleSelector with the step column.
            fixedColumns[0] = new GridViewDataColumn
            {
                Header = SequenceEditorsResource.SystemLayerTableView_TableNameNumber,
                DataMemberBinding = new Binding($"{nameof(OperandTableEntry.Number)}"),
                IsReadOnly = true,
                CellStyleSelector = new StepCellStyleSelector(),
                IsResizable = false,
                Width = 30
            };

            fixedColumns[1] = new GridViewDataColumn
            {
                Header = SequenceEditorsResource.SystemLayerTableView_TableNameStep,
                DataMemberBinding = new Binding($"{nameof(OperandTableEntry.StepName)}"),
                IsReadOnly = true,
                CellStyleSelector = new StepCellStyleSelector(),
                MinWidth = 150
            };

            // The info column is bound like the others but starts hidden, so it can be shown
            // without rebuilding the binding.
            fixedColumns[2] = new GridViewDataColumn
            {
                Header = SequenceEditorsResource.SystemLayerTableView_TableNameInfo,
                DataMemberBinding = new Binding($"{nameof(OperandTableEntry.InfoText)}"),
                IsReadOnly = true,
                IsVisible = false,
                MinWidth = 120
            };

            return fixedColumns;
        }

        /// <summary>
        /// The result comes from looking up currentKey in KeyOperandValues, e.g. Key.S or
        /// Key.NumPad2 gives "S". A key missing from the map throws KeyNotFoundException.
        /// </summary>
        public static string GetOperandValue(Key keyBefore, Key currentKey)
        {
            return OperandConstants.KeyOperandValues[currentKey];
        }

        public static GridViewDataColumn CreateZoneColumn(ZoneInfo zoneInfo)
        {
            // One ZoneValue instance serves as the column's Header, Tag and DataContext, so header
            // templates and code reading Tag see the same object.
            var zoneValuesHelper = new ZoneValue
            {
                ZoneInfo = zoneInfo,
                HeaderText = zoneInfo.HeaderText
            };

            var gridViewColumn = new GridViewDataColumn
            {
                TextAlignment = TextAlignment.Center,
                DataMemberBinding = new Binding($"{nameof(OperandTableEntry.ZoneValues)}[{zoneInfo.OperandMatrixIndex}]")
                {
                    Converter = new SystemLayerOperandConverter()
                },
                IsVisible = true,
                IsResizable = false,
                Header = zoneValuesHelper,
                Tag = zoneValuesHelper,
                IsReadOnly = true,
                DataContext = zoneValuesHelper
            };

            return gridViewColumn;
        }

        public static Style GetZoneHeaderStyle(UserControl uc, ZoneInfo zoneInfo, string nameOfTheStyleResource)
        {
            // FindResource throws if no resource has this name, and the new style inherits every
            // setter of the base style.
            var newStyle = new Style(typeof(GridViewHeaderCell), (Style)uc.FindResource(nameOfTheStyleResource));

            Brush? backgroundColorHeaderCell = GetHeaderColorColorFromZoneType(zoneInfo);
            // When the zone type has no color, no background setter is added, so the base style's
            // background stays.
            if (backgroundColorHeaderCell != null)
            {
                newStyle.Setters.Add(new Setter(Control.BackgroundProperty, backgroundColorHeaderCell));
            }
            newStyle.Setters.Add(new Setter(Control.BorderBrushProperty, backgroundColorHeaderCell));
            newStyle.Setters.Add(new Setter(Control.BorderThicknessProperty, new Thickness(1)));

            // Set Rotation for Header
            newStyle.Setters.Add(new Setter(FrameworkElement.LayoutTransformProperty,
                new RotateTransform(-90)));
            newStyle.Setters.Add(new Setter(FrameworkElement.MarginProperty,
                new Thickness(1, 10, 1, 3)));

            return newStyle;
        }

        private static SolidColorBrush? GetHeaderColorColorFromZoneType(ZoneInfo zoneInfo)
        {
            ZoneType zoneType = zoneInfo.Type;
            // Colors are ARGB, so alpha below 255 makes most header colors translucent, e.g. In
            // uses alpha 100. Zone types not listed give null.
            SolidColorBrush? backgroundColorHeaderCell = zoneType switch
            {
                ZoneType.In => new SolidColorBrush(Color.FromArgb(100, 150, 255, 212)),
                ZoneType.InOut => GetZoneInOutValue(zoneInfo),
                ZoneType.Out => new SolidColorBrush(Color.FromArgb(80, 248, 200, 206)),
                ZoneType.MemorySet or ZoneType.MemoryReset =>
                    new SolidColorBrush(Color.FromArgb(160, 160, 160, 160)),
                ZoneType.Undefined => new SolidColorBrush(Color.FromArgb(211, 211, 211, 211)),
                _ => null,
            };
            return backgroundColorHeaderCell;
        }

        private static SolidColorBrush GetZoneInOutValue(ZoneInfo zoneInfo)
        {
            // A zone with an extension gets an opaque (alpha 255) blue, and one without gets a
            // lighter translucent blue.
            if (zoneInfo.Extension.HasValue)
            {
                return new SolidColorBrush(Color.FromArgb(255, 72, 99, 160));
            }

            return new SolidColorBrush(Color.FromArgb(100, 100, 212, 255));
        }
    }
}
