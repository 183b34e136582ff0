/*
 * Chooses a grid cell style from a step's zone value. The constructor builds every style once and
 * fills a table keyed by zone value. SelectStyle gives absolute-jump steps a disabled style. For a
 * cell whose column Tag is a zone, it reads the step's ZoneValues at that zone's index and returns
 * the matching style. A missing mapping or a bad index is logged, and the centered default style
 * is used.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Calsavex.Logging;
using Bridelor.Core;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace GarreZa
{
    public class ZoneStyleSelector : StyleSelector
    {
        private readonly ILog _log = Log.Create(typeof(ZoneStyleSelector));

        private Style _defaultStyle;
        private Style _disabledStyle;

        private Style _zoneValue1Style;
        private Style _zoneValue2Style;
        private Style _zoneValue3Style;
        private Style _zoneValue11Style;
        private Style _zoneValue12Style;
        private Style _zoneValue13Style;
        private Style _zoneValue14Style;

        /// <summary>
        /// Replaced in InitStyles; only keys 0–3 and 11–14 exist, and any other zone value falls
        /// back to the default style.
        /// </summary>
        private Dictionary<int, Style> _styles = new Dictionary<int, Style>();

        public ZoneStyleSelector()
        {
            InitStyles();
        }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (item is BridelorCreatorStepBase creatorStepBase)
            {
                // Checked before the casts below, so jump steps are disabled in every column, zone
                // or not.
                if (creatorStepBase.IsAbsoluteJumpStep)
                    return _disabledStyle;

                // These casts sit outside the try, so a container that is not a GridViewCell with
                // a data column throws instead of falling back.
                GridViewCell cellContainer = (GridViewCell)container;
                GridViewDataColumn column = (GridViewDataColumn)cellContainer.Column;


                // A non-zone column or null ZoneValues leads straight to the default style.
                if ((column.Tag is BridelorCreatorZoneBase zone) && (creatorStepBase.ZoneValues != null))
                {
                    // Catches both an out-of-range ZoneValueIndex and a value with no style; for
                    // example, a zone value of 5 is not a key, so it is logged and the default
                    // style is returned.
                    try
                    {
                        var zoneValue = creatorStepBase.ZoneValues[zone.ZoneValueIndex];

                        _log.Debug($"zone value {zoneValue}");
                        return _styles[zoneValue];
                    }
                    catch
                    {
                        _log.Error("Error Zone value not supported.");
                    }
                }
            }

            return _defaultStyle;
        }

        private void InitStyles()
        {
            _defaultStyle = CreateStyle();

            // Built from the same application resource but without the centering setter; the
            // resource must exist, because FindResource throws otherwise.
            _disabledStyle = new Style(typeof(GridViewCell)) { BasedOn = (Style)Application.Current.FindResource("GridViewCellStyle") };
            _disabledStyle.Setters.Add(new Setter(UIElement.IsEnabledProperty, false));

            // An alpha of 85 out of 255 gives about one-third opacity, so the cell content stays
            // readable.
            _zoneValue1Style = CreateStyle(Color.FromArgb(85, 255, 255, 00));

            _zoneValue2Style = CreateStyle(Color.FromArgb(85, 50, 205, 50));

            _zoneValue3Style = CreateStyle(Color.FromArgb(85, Colors.Orange.R, Colors.Orange.G, Colors.Orange.B));

            //													    alpha  R    G    B
            _zoneValue11Style = CreateStyle(Color.FromArgb(120, 127, 81, 161));
            // Zone values 11 and 12 use the same color and cannot be told apart.
            _zoneValue12Style = CreateStyle(Color.FromArgb(120, 127, 81, 161));
            _zoneValue13Style = CreateStyle(Color.FromArgb(120,  14, 77, 146));
            _zoneValue14Style = CreateStyle(Color.FromArgb(100, 233, 55, 14));

            // Zone value 0 maps to the default style, so it looks the same as a cell outside any
            // zone.
            _styles = new Dictionary<int, Style>()
            {
                {  0, _defaultStyle },
                {  1, _zoneValue1Style },
                {  2, _zoneValue2Style },
                {  3, _zoneValue3Style },

                { 11, _zoneValue11Style },
                { 12, _zoneValue12Style },
                { 13, _zoneValue13Style },
                { 14, _zoneValue14Style }
            };
        }

        private static Style CreateStyle()
        {
            Style style = new Style(typeof(GridViewCell)) { BasedOn = (Style)Application.Current.FindResource("GridViewCellStyle") };
            style.Setters.Add(new Setter(Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Center));
            return style;
        }

        private static Style CreateStyle(Color color)
        {
            var style = CreateStyle();

            // Each zone style keeps the base centering and adds a solid background brush on top of
            // it.
            style.Setters.Add(new Setter(Control.BackgroundProperty, new SolidColorBrush(color)));

            return style;
        }
    }
}
