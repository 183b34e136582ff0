/*
 * Gives every step grid cell one shared background style, built once on first read, whatever the
 * row item is.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Bridelor.Core;
using Telerik.Windows.Controls.GridView;

// https://docs.telerik.com/devtools/wpf/controls/radgridview/cells/conditional-styling-of-cells

namespace GarreZa;

public class StepGroupStyleSelector : StyleSelector
{
    private Style? defaultStyle;

    public override Style SelectStyle(object item, DependencyObject container)
    {
        // Items that are not steps get the same style as steps, so this branch and GetStepStyle
        // return the same object.
        if (item is not BridelorCreatorStepBase step)
        {
            return DefaultStyle;
        }

        return GetStepStyle(step);
    }

    public Style DefaultStyle
    {
        get
        {
            if (defaultStyle == null)
            {
                // Built once on first read and shared. It is based on the application
                // "GridViewCellStyle" and takes its background from the
                // "BridelorBrushBackgroundStep" resource key.
                defaultStyle = new Style(typeof(GridViewCell)) { BasedOn = (Style)Application.Current.FindResource("GridViewCellStyle") };

                // TryFindResource returns null when the key is missing, so a missing brush leaves
                // the Background setter with a null value instead of throwing.
                defaultStyle.Setters.Add(new Setter(Control.BackgroundProperty, Application.Current.TryFindResource("BridelorBrushBackgroundStep")));
            }

            return defaultStyle;
        }
    }

    private Style GetStepStyle(BridelorCreatorStepBase step)
    {
        return DefaultStyle;
    }
}
