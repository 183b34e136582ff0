/*
 * Chooses the style for each cell of a Telerik grid that shows cross-interlock data. The
 * constructor builds three styles, each based on the user control's "GridViewCellStyle" resource:
 * a plain copy, a disabled one and one with an orange background. SelectStyle uses the row's
 * InterlockTableData and the InterlockColumnInfo stored in the column's Tag to pick one of the
 * three.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace GarreZa.Features.CrossInterlock.View
{
    internal class CrossInterlockStyleSelector : StyleSelector
    {
        /// <summary>
        /// Alpha 110 of 255 makes the orange background partly transparent.
        /// </summary>
        private static readonly SolidColorBrush _activeCrossInterlockBackground = new SolidColorBrush(Color.FromArgb(110, 255, 140, 0));

        private readonly Style _defaultStyle;
        private readonly Style _disabledStyle;
        private readonly Style _zoneCrossInterlockActivatedStyle;

        public CrossInterlockStyleSelector(UserControl uc)
        {
            // Each FindStyle call returns a new Style whose BasedOn is the shared resource, so
            // setters added to one style change neither the resource nor the other two styles.
            _defaultStyle = CrossInterlockStyleSelector.FindStyle(uc, "GridViewCellStyle");
            _disabledStyle = CrossInterlockStyleSelector.FindStyle(uc, "GridViewCellStyle");
            _disabledStyle.Setters.Add(new Setter(FrameworkElement.IsEnabledProperty, false));
            _zoneCrossInterlockActivatedStyle = CrossInterlockStyleSelector.FindStyle(uc, "GridViewCellStyle");
            _zoneCrossInterlockActivatedStyle.Setters.Add(new Setter(Control.BackgroundProperty, CrossInterlockStyleSelector._activeCrossInterlockBackground));
        }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            // Both casts throw if the grid holds items other than InterlockTableData or the
            // container is not a GridViewCell.
            var data = (InterlockTableData)item;
            var gridCell = (GridViewCell)container;
            if (gridCell.Column is GridViewDataColumn dataColumn
                && dataColumn.Tag is InterlockColumnInfo info)
            {
                // The activated check runs first, so a flagged cell gets the orange style even in
                // the row's own zone column; ZoneValueIndex must be a valid index into
                // ZoneCrossInterlockValues.
                if (data.ZoneCrossInterlockValues[info.ZoneValueIndex])
                {
                    return ZoneCrossInterlockActivatedStyle;
                }
                else if (data.ZoneId.Equals(info.ZoneId))
                {
                    return DisabledStyle;
                }
            }
            // Cells in columns without an InterlockColumnInfo tag also get the default style.
            return DefaultStyle;
        }

        public Style DefaultStyle
        {
            get => _defaultStyle;
        }

        public Style DisabledStyle
        {
            get => _disabledStyle;
        }

        public Style ZoneCrossInterlockActivatedStyle
        {
            get => _zoneCrossInterlockActivatedStyle;
        }

        public static Style FindStyle(UserControl uc, string nameOfTheStyleResource)
        {
            return new Style(typeof(GridViewCell), (Style)uc.FindResource(nameOfTheStyleResource));
        }
    }
}
