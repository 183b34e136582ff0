/*
 * Maps an ErrorSeverity value to the pack URI of the matching 48-pixel output icon in the styling
 * assembly, for use in one-way WPF bindings.
 */
using GarreZa.Features.Output.Model;
using System.Globalization;
using System.Windows.Data;

namespace GarreZa.Features.Output.View
{
    public class ErrorEnumToImageConverter : IValueConverter
    {
        /// <summary>
        /// The three URIs are built once and shared by every conversion.
        /// </summary>
        private static readonly Uri s_errorSource = new Uri("pack://application:,,,/GarreZaStyling;component/Resources/Icons/Png/output_error_48.png");
        private static readonly Uri s_warningSource = new Uri("pack://application:,,,/GarreZaStyling;component/Resources/Icons/Png/output_warning_48.png");
        private static readonly Uri s_infoSource = new Uri("pack://application:,,,/GarreZaStyling;component/Resources/Icons/Png/output_info_48.png");

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            //Determine what image to use
            ErrorSeverity errorSeverity;
            if (value is ErrorSeverity severity)
            {
                errorSeverity = severity;
            }
            else
            {
                // Any value that is not an ErrorSeverity, including null, throws instead of
                // falling back to a default icon.
                throw new NotSupportedException();
            }


            // Severities other than Error, Warning and Info also throw. The result is the Uri
            // itself, not a loaded image.
            Uri source = errorSeverity switch
            {
                ErrorSeverity.Error => s_errorSource,
                ErrorSeverity.Warning => s_warningSource,
                ErrorSeverity.Info => s_infoSource,
                _ => throw new NotSupportedException(),
            };
            return source;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Conversion back is never supported, so a binding that uses this converter must be
            // one-way.
            throw new NotSupportedException();
        }
    }
}
