using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telerik.Windows.Controls.GridView;

namespace GarreZa.Features.SystemLayer.View.StepColors;

/// <summary>
/// Gives the step columns of the operand table the step colour, so they stand apart from the
/// operand cells.
/// </summary>
internal class StepCellStyleSelector : StyleSelector
{
    private static Style? s_stepStyle;

    public override Style SelectStyle(object item, DependencyObject container)
    {
        if (s_stepStyle is null)
        {
            s_stepStyle = new Style(typeof(GridViewCell), (Style)Application.Current.FindResource("GridViewCellStyle"));
            var color = LogicDiagram.View.LogicLayerConstants.ColorStep;
            s_stepStyle.Setters.Add(new Setter(Control.BackgroundProperty, new SolidColorBrush(Color.FromArgb(60, color.R, color.G, color.B))));
        }

        return s_stepStyle;
    }
}
