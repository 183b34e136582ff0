/*
 * Styles step info text cells with the step background and a smaller font. Every item, step or
 * not, receives the same style, which is built once on first read.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Bridelor.Core;
using Telerik.Windows.Controls.GridView;

namespace GarreZa;

public class StepInfoTextStyleSelector : StyleSelector
{
    private Style? defaultStyle;

    public override Style SelectStyle(object item, DependencyObject container)
    {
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
                // This is based on "GridViewCellStyle", so its setters add to the shared
                // application cell look instead of replacing it.
                defaultStyle = new Style(typeof(GridViewCell)) { BasedOn = (Style)Application.Current.FindResource("GridViewCellStyle") };

                defaultStyle.Setters.Add(new Setter(Control.BackgroundProperty, Application.Current.TryFindResource("BridelorBrushBackgroundStep")));

                // The font size is 10 device-independent units, to match the info text column.
                defaultStyle.Setters.Add(new Setter(Control.FontSizeProperty, 10.0d));
            }

            return defaultStyle;
        }
    }

    private Style GetStepStyle(BridelorCreatorStepBase step)
    {
        return DefaultStyle;
    }
}
