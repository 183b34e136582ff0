/*
 * Converts a zone value to its entry in the operand lookup table for display. Values that are not
 * ZoneValue, or whose Value is not a key in the table, pass through unchanged.
 */
using System.Globalization;
using System.Windows.Data;
using GarreZa.Features.SystemLayer.View;

namespace GarreZa;

public class SystemLayerOperandConverter : IValueConverter
{
    public object Convert(
        object? value,
        Type targetType,
        object parameter,
        CultureInfo culture)
    {
        // The ContainsKey check guards the indexer on the next line, which would throw
        // KeyNotFoundException for an unknown key.
        if (value is ZoneValue zoneValue && OperandConstants.KeyOperandNumberValue.ContainsKey(zoneValue.Value))
        {
            return OperandConstants.KeyOperandNumberValue[zoneValue.Value];
        }

        return value;
    }

    public object ConvertBack(
        object value,
        Type targetType,
        object parameter,
        CultureInfo culture)
    {
        return 0;
    }
}
