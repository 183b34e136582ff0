using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using Telerik.Windows.Controls;

namespace GarreZa.Controls.Grid;

/// <summary>
/// Shapes the columns a grid generates for the rows of type T from the attributes of T's properties.
/// </summary>
internal static class GridViewColumnHelper
{
    internal static void AutoGenerate<T>(GridViewAutoGeneratingColumnEventArgs e, FrameworkElement owner)
    {
        var property = typeof(T).GetProperty(e.ItemPropertyInfo.Name);
        if (property is null) return;

        // Hidden properties and those the display attribute leaves out get no column.
        var display = property.GetCustomAttribute<DisplayAttribute>();
        if (property.GetCustomAttribute<BrowsableAttribute>()?.Browsable == false || display?.GetAutoGenerateField() == false)
        {
            e.Cancel = true;
            return;
        }

        if (display is not null)
        {
            e.Column.Header = display.GetName() ?? property.Name;
        }

        var format = property.GetCustomAttribute<GridFormatAttribute>();
        if (format?.TemplateName is not null && owner.TryFindResource(format.TemplateName) is DataTemplate template)
        {
            e.Column.CellTemplate = template;
        }

        if (format?.ReadOnlyPropertyBindingName is not null)
        {
            e.Column.IsReadOnlyBinding = new Binding(format.ReadOnlyPropertyBindingName);
        }
    }
}
