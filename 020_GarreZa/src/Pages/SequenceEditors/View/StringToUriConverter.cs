using System.Globalization;
using System.Windows.Data;

namespace GarreZa.Pages.SequenceEditors.View
{
    /// <summary>
    /// Turns an image path into the URI an image column shows; an empty path shows no image.
    /// </summary>
    internal class StringToUriConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is string path && path.Length > 0 ? new Uri(path, UriKind.RelativeOrAbsolute) : null;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            (value as Uri)?.OriginalString;
    }
}
