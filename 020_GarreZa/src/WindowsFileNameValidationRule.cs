/*
 * WPF validation rule that rejects text containing characters Windows forbids in file names. All
 * three framework overloads ignore culture and owner and delegate to the single Validate(object).
 */
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Data;

namespace GarreZa
{
    public class WindowsFileNameValidationRule : ValidationRule
    {
        public ValidationResult Validate(object value)
        {
            if (value is not string stringValue)
                return new ValidationResult(false,
                    $"Type has to be '{typeof(string).FullName}' and not '{value.GetType().FullName}'.");

            // The character class matches backslash, tab, slash, colon, question mark, asterisk,
            // double quote, less-than, greater-than and pipe. For example, report:v2 fails on the
            // colon, while report_v2 passes.
            return !Regex.IsMatch(stringValue, "[\\\\\\t\\/:/?/*\"<>|]", RegexOptions.Compiled)
                ? ValidationResult.ValidResult
                : new ValidationResult(false, "None of these characters are allowed:" + System.Environment.NewLine +
                                              "\\, /, :, *, ?, \", <, >, |");
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo) => Validate(value);

        public override ValidationResult Validate(object value, CultureInfo cultureInfo,
            BindingExpressionBase owner) => Validate(value);

        public override ValidationResult Validate(object value, CultureInfo cultureInfo,
            BindingGroup owner) => Validate(value);
    }
}
