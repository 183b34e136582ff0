/*
 * Picks a cell style for grid rows of operand entries, tinting each cell by the zone value stored
 * for that cell's column. The constructor builds every style once, and SelectStyle then only looks
 * them up. Each data column's Tag carries a ZoneValue whose OperandMatrixIndex picks an entry in
 * the row's ZoneValues. That entry's integer Value keys the style table, and every fallback path
 * returns the centred, untinted default style.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Calsavex.Logging;
using Telerik.Windows.Controls.GridView;

namespace GarreZa.Features.SystemLayer.View;

internal class OperandCellStyle : StyleSelector
{
    private ILog _log = Log.Create(typeof(OperandCellStyle));

    /// <summary>
    /// Maps a zone value to its style; a value and its negation share one style.
    /// </summary>
    private Dictionary<int, Style> _styles = new Dictionary<int, Style>();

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
    /// Runs InitStyles, so Application.Current must already exist and hold a "GridViewCellStyle"
    /// resource when this is built.
    /// </summary>
    public OperandCellStyle()
    {
        InitStyles();
    }

    public override Style SelectStyle(object item, DependencyObject container)
    {
        if (item is OperandTableEntry oe)
        {
            // Assumes the container is a GridViewCell; any other container throws
            // InvalidCastException here.
            GridViewCell c = (GridViewCell)container;
         
            // A row with no zone values gets the default style in every column.
            if (oe.ZoneValues.Count <= 0)
            {
                return _defaultStyle;
            }
      
            // Only data columns whose Tag is a ZoneValue are tinted; other columns fall through to
            // the default.
            if (c.Column is Telerik.Windows.Controls.GridViewDataColumn { Tag: ZoneValue zoneValue })
            {
                var matrixIndex = zoneValue.ZoneInfo.OperandMatrixIndex;

                // An index past the row's list means this row has no value for this column.
                if (matrixIndex >= oe.ZoneValues.Count)
                {
                    return _defaultStyle;
                }

                // For example, ZoneValues[2].Value of -3 returns _zoneValue3Style. A value with no
                // key in _styles, such as 4, throws KeyNotFoundException.
                return _styles[oe.ZoneValues[matrixIndex].Value];
            }
        }

        return _defaultStyle;
    }

    private void InitStyles()
    {
        _defaultStyle = CreateStyle();

        _disabledStyle = new Style(typeof(GridViewCell))
        {
            BasedOn = (Style)Application.Current.FindResource("GridViewCellStyle")
        };
        _disabledStyle.Setters.Add(new Setter(UIElement.IsEnabledProperty, false));

        // The alpha values of 85 to 120 keep the tints partly transparent over the base cell look.
        _zoneValue1Style = CreateStyle(Color.FromArgb(85, 255, 255, 0));
        _zoneValue2Style = CreateStyle(Color.FromArgb(85, 50, 205, 50));
        _zoneValue3Style = CreateStyle(Color.FromArgb(85, Colors.Orange.R, Colors.Orange.G, Colors.Orange.B));
        _zoneValue11Style = CreateStyle(Color.FromArgb(120, 127, 81, 161));
        _zoneValue12Style = CreateStyle(Color.FromArgb(120, 127, 81, 161));
        _zoneValue13Style = CreateStyle(Color.FromArgb(120, 14, 77, 146));
        _zoneValue14Style = CreateStyle(Color.FromArgb(100, 233, 55, 14));

        _styles = new Dictionary<int, Style>
        {
            { 0, _defaultStyle },

            { 1, _zoneValue1Style },
            { 2, _zoneValue2Style },
            { 3, _zoneValue3Style },
            { 11, _zoneValue11Style },
            { 12, _zoneValue12Style },
            { 13, _zoneValue13Style },
            { 14, _zoneValue14Style },

            { -1, _zoneValue1Style },
            { -2, _zoneValue2Style },
            { -3, _zoneValue3Style },
            { -11, _zoneValue11Style },
            { -12, _zoneValue12Style },
            { -13, _zoneValue13Style },
            { -14, _zoneValue14Style }
        };
    }

    private static Style CreateStyle()
    {
        var newStyle = new Style(typeof(GridViewCell))
        {
            BasedOn = (Style)Application.Current.FindResource("GridViewCellStyle")
        };
        newStyle.Setters.Add(new Setter(Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Center));

        return newStyle;
    }

    /// <summary>
    /// Adds a solid background brush on top of the centred base style.
    /// </summary>
    private static Style CreateStyle(Color color)
    {
        var newStyle = CreateStyle();
        newStyle.Setters.Add(new Setter(Control.BackgroundProperty, new SolidColorBrush(color)));

        return newStyle;
    }
}
