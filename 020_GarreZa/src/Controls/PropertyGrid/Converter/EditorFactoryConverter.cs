using System.Globalization;
using System.Windows.Data;
using GarreZa.Controls.PropertyGrid.Editor;

namespace GarreZa.Controls.PropertyGrid.Converter;

/// <summary>
/// Turns a property grid row into its editor through the factory of the last grid created.
/// </summary>
public class EditorFactoryConverter : IValueConverter
{
    public static EditorFactory? Factory { get; set; }

    public object? Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        value is PropertyItem item ? Factory?.CreateEditor(item) : null;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
