/*
 * Turns the "[Name(value)]" lines of a PLCopen variable's documentation into a name/value
 * dictionary and reads typed values from it, falling back to a default instead of throwing.
 * ParseAttributeStrings builds the dictionary with upper-cased names. The ParseValue overloads
 * look up an AnnotationKey and convert its text according to the key's DataType.
 * RemoveAttributeStrings returns the documentation with those lines taken out, and because both
 * sides split on Environment.NewLine and share IsAttributeLine, a row is either parsed or kept,
 * never both.
 */
using Bridelor.CodeGeneration.Common;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Storage.File;
using System.Text;

namespace Bridelor.CodeGeneration.Plc.Function
{
    public static class FunctionAnnotationParser
    {
        /// <summary>
        /// Guid-keyed overload that wraps the parsed Guid in a GroupInfoId; a missing key, or text
        /// that Guid.Parse rejects, yields defaultValue. The lookup is an exact, case-sensitive
        /// match on key.Key, while ParseAttributeStrings stores names upper-cased.
        /// </summary>
        public static GroupInfoId ParseValue(this Dictionary<string, string> listOfAttributes, AnnotationKey<Guid> key, GroupInfoId defaultValue = default)
        {
            try
            {
                if (listOfAttributes.ContainsKey(key.Key))
                {
                    return new GroupInfoId(Guid.Parse(listOfAttributes[key.Key]));
                }
            }
            catch (Exception)
            {
                // Return default value if any exception happens while parsing
                return defaultValue;
            }
            return defaultValue;
        }

        /// <summary>
        /// Forwards a present value to the string overload; a missing key returns defaultValue.
        /// </summary>
        public static T ParseValue<T>(this Dictionary<string, string> listOfAttributes, AnnotationKey<T> key, T defaultValue = default)
        {
            try
            {
                if (listOfAttributes.ContainsKey(key.Key))
                {
                    return ParseValue(listOfAttributes[key.Key], key, defaultValue);
                }

            }
            catch (Exception)
            {
                // Return default value if any exception happens while parsing
                return defaultValue;
            }
            return defaultValue;
        }

        /// <summary>
        /// The branch is chosen by key.DataType, and the parsed value is then converted to T, so
        /// the two must be compatible for a non-default result. Empty or null text, or any failure
        /// in parsing or conversion, returns defaultValue.
        /// </summary>
        public static T ParseValue<T>(string valueString, AnnotationKey<T> key, T defaultValue = default)
        {
            try
            {
                if (string.IsNullOrEmpty(valueString))
                {
                    return defaultValue;
                }

                if (key.DataType.IsEnum)
                {
                    // Enum names are matched ignoring letter case, so "on" and "ON" resolve to the
                    // same member.
                    var enumTypeValue = Enum.Parse(key.DataType, valueString, true);
                    return (T)Convert.ChangeType(enumTypeValue, typeof(T));
                }

                if (key.DataType.IsNumericType())
                {
                    var numValue = valueString.ToNumeric(key.DataType);
                    return (T)Convert.ChangeType(numValue, typeof(T));
                }

                // Types that are neither enum nor numeric go through Convert.ChangeType; for
                // example, a bool key turns "true" into true, and a string key returns the text
                // unchanged.
                return (T)Convert.ChangeType(valueString, typeof(T));
            }
            catch (Exception)
            {
                // Return default value if any exception happens while parsing
                return defaultValue;
            }
        }

        public static Dictionary<string, string> ParseAttributeStrings(Calsavex.PlcOpen.Definition.varListPlainVariable? variable)
        {
            var result = new Dictionary<string, string>();
            // A null variable, missing documentation or empty documentation text gives an empty
            // dictionary rather than null.
            if (variable != null && variable.documentation != null && !string.IsNullOrEmpty(variable.documentation.InnerText))
            {
                result = ParseAttributeStrings(variable.documentation.InnerText);
            }
            return result;
        }

        public static Dictionary<string, string> ParseAttributeStrings(string documentation)
        {
            var result = new Dictionary<string, string>();
            var separatorStrings = new[] { Environment.NewLine };
            // Rows are separated only where the text uses the current platform's newline sequence,
            // and empty rows are dropped.
            var stringRows = documentation.Split(separatorStrings, StringSplitOptions.RemoveEmptyEntries);
            if (stringRows != null && stringRows.Length != 0)
            {
                foreach (var row in stringRows.Where(row => IsAttributeLine(row)))
                {
                    // Example: "[Unit(mm)]" splits into "", "Unit", "mm", "", "", so the entry
                    // becomes "UNIT" -> "mm". The name sits between "[" and "(", and the value
                    // between "(" and ")".
                    var splitStrings = row.Trim().Split(new string[] { "[", "]", "(", ")" }, StringSplitOptions.None);
                    if (splitStrings != null && splitStrings.Length >= 3)
                    {
                        // Names are upper-cased before being stored, so a second line with the
                        // same name in any letter case makes Add throw.
                        result.Add(splitStrings[1].ToUpperInvariant(), splitStrings[2]);
                    }
                }
            }
            return result;
        }

        public static string RemoveAttributeStrings(string documentation)
        {
            var sb = new StringBuilder();
            var separatorStrings = new[] { Environment.NewLine };
            var stringRows = documentation.Split(separatorStrings, StringSplitOptions.RemoveEmptyEntries);
            if (stringRows != null && stringRows.Length != 0)
            {
                // Kept rows are re-joined with AppendLine, so the result ends with a newline and
                // blank rows from the input are gone.
                foreach (var row in stringRows.Where(row => !IsAttributeLine(row)))
                {
                    sb.AppendLine(row);
                }
            }

            return sb.ToString();
        }

        private static bool IsAttributeLine(string line)
        {
            var value = line.Trim();
            // Only checks that the trimmed line starts with "[" and contains "]", "(" and ")"
            // somewhere; the order of those characters is not checked.
            return value.StartsWith('[') && value.Contains(']') && value.Contains('(') && value.Contains(')');
        }

        public static Dictionary<string, string> ParseAttributeStrings(FunctionConnectionPointDefinitionEntity definition)
        {
            return new Dictionary<string, string>();
        }
    }
}
