/*
 * Chooses the cell style for a Telerik grid whose rows are zones and whose check-box columns hold
 * a target zone in their Tag. A cell is tinted when the row zone's interlock flag at the target's
 * index is set. It is disabled when row and column are both inputs with the same virtual input,
 * and gets the default style otherwise. Each style is built once, on first read, from the
 * application "GridViewCellStyle" resource and then reused.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Bridelor.Core;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace GarreZa;

public class CrossInterlockStyleSelector : StyleSelector
{
    private Style? defaultStyle;
    private Style? disabledStyle;
    private Style? isZoneCrossInterlockStyle;

    public override Style SelectStyle(object item, DependencyObject container)
    {
        // These are direct casts, so an item, container or column of another type throws
        // InvalidCastException instead of falling back to the default style.
        BridelorCreatorZoneBase? zone = (BridelorCreatorZoneBase)item;

        GridViewCell? cell = (GridViewCell)container;

        GridViewCheckBoxColumn? gridViewCheckBoxColumn = (GridViewCheckBoxColumn)cell.Column;

        BridelorCreatorZoneBase? targetZone = gridViewCheckBoxColumn.Tag as BridelorCreatorZoneBase;

        // The interlock check runs first, so it wins over the disabled check; for example, a
        // target with ZoneValueIndex 3 tints the cell when the row's flag at index 3 is true.
        if (targetZone != null && zone.ZoneCrossInterlockValues[targetZone.ZoneValueIndex])
        {
            return IsZoneCrossInterlockStyle;
        }

        // Both the column target and the row item must be inputs, and their VirtualInput strings
        // must compare equal under invariant culture.
        if (gridViewCheckBoxColumn.Tag is IBridelorCreatorZoneIn targetZoneIn 
            && item is IBridelorCreatorZoneIn currentZoneIn 
            && targetZoneIn.VirtualInput.Equals(currentZoneIn.VirtualInput, StringComparison.InvariantCulture))
        {
            return DisabledStyle;
        }

        return DefaultStyle;
    }

    public Style DefaultStyle
    {
        get
        {
            if (defaultStyle == null)
            {
                defaultStyle = new Style(typeof(GridViewCell), (Style)Application.Current.FindResource("GridViewCellStyle"));
            }

            return defaultStyle;
        }
    }

    public Style DisabledStyle
    {
        get
        {
            if (disabledStyle == null)
            {
                disabledStyle = new Style(typeof(GridViewCell), (Style)Application.Current.FindResource("GridViewCellStyle"));
                
                // IsEnabled false is inherited by the cell's content, so the check box inside
                // cannot be toggled.
                disabledStyle.Setters.Add(new Setter(UIElement.IsEnabledProperty, false));
            }

            return disabledStyle;
        }
    }

    public Style IsZoneCrossInterlockStyle
    {
        get
        {
            if (isZoneCrossInterlockStyle == null)
            {
                isZoneCrossInterlockStyle = new Style(typeof(GridViewCell), (Style)Application.Current.FindResource("GridViewCellStyle"));
                
                // An alpha of 110 out of 255 keeps the orange tint partly transparent over the
                // base background.
                isZoneCrossInterlockStyle.Setters.Add(new Setter(Control.BackgroundProperty, new SolidColorBrush(Color.FromArgb(110, 255, 140, 0))));
            }

            return isZoneCrossInterlockStyle;
        }
    }
}
