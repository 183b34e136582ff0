/*
 * Greys the text of grid cells whose row is a parameter list value with IsTypeOut set. Any other
 * row, or an item of another type, gets a plain cell style, and both styles are created once on
 * first read.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Bridelor.Core;
using Telerik.Windows.Controls.GridView;

namespace GarreZa;

public class ParameterListFunctionStyleSelector : StyleSelector
{
    private Style? defaultStyle;
    private Style? isReadOnlyStyle;

    public override Style SelectStyle(object item, DependencyObject container)
    {
        if (item is not BridelorParameterListValue parameterListValue)
        {
            return DefaultStyle;
        }

        if (parameterListValue.IsTypeOut)
        {
            return IsReadOnlyStyle;
        }

        return DefaultStyle;
    }

    public Style DefaultStyle
    {
        get
        {
            if (defaultStyle == null)
            {
                // No BasedOn resource is set here, so this style adds nothing beyond targeting
                // GridViewCell.
                defaultStyle = new Style(typeof(GridViewCell));
            }

            return defaultStyle;
        }
    }

    public Style IsReadOnlyStyle
    {
        get
        {
            if (isReadOnlyStyle == null)
            {
                isReadOnlyStyle = new Style(typeof(GridViewCell));
                
                // Only the foreground is grey; nothing here makes the cell read-only.
                isReadOnlyStyle.Setters.Add(new Setter(Control.ForegroundProperty, new SolidColorBrush(Colors.Gray)));
            }

            return isReadOnlyStyle;
        }
    }
}
