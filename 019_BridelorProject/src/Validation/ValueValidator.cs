using System;
using System.Collections.Generic;
using System.Globalization;
using System.Numerics;
using System.Text.RegularExpressions;
using Calsavex.PlcOpen.Types;
using Calsavex.Shared.Types.IssueHandling;
using Calsavex.Shared.Types.Maybe;

namespace Bridelor.Project.Validation
{
    /// <summary>
    /// Helper to check value inputs and invariant values
    /// </summary>
    internal static class ValueValidator
    {
        /// <summary>
        /// Map values for all 'real' plc datatypes containing 'min' and 'max' limits
        /// Item1 == Min; Item2 == Max
        /// </summary>
        private static Dictionary<PlcOpenSimpleDataTypes, (double, double)> DatatypeLimits = new Dictionary<PlcOpenSimpleDataTypes, (double, double)>
        {
            {PlcOpenSimpleDataTypes.BYTE, (0, 255) },
            {PlcOpenSimpleDataTypes.INT, (Int16.MinValue, Int16.MaxValue) },
            {PlcOpenSimpleDataTypes.DINT, (Int32.MinValue, Int32.MaxValue) },
            {PlcOpenSimpleDataTypes.REAL, (Single.MinValue, Single.MaxValue) },
            {PlcOpenSimpleDataTypes.LREAL, (Double.MinValue, Double.MaxValue) },
            {PlcOpenSimpleDataTypes.SINT, (SByte.MinValue, SByte.MaxValue) },
            {PlcOpenSimpleDataTypes.USINT, (Byte.MinValue, Byte.MaxValue) },
            {PlcOpenSimpleDataTypes.UINT, (UInt16.MinValue, UInt16.MaxValue) },
            {PlcOpenSimpleDataTypes.UDINT, (UInt32.MinValue, UInt32.MaxValue) },
            {PlcOpenSimpleDataTypes.LINT, (Int64.MinValue, Int64.MaxValue) },
            {PlcOpenSimpleDataTypes.ULINT, (UInt64.MinValue, UInt64.MaxValue) },
            {PlcOpenSimpleDataTypes.TIME, (UInt16.MinValue, UInt16.MaxValue) },
            {PlcOpenSimpleDataTypes.DATETIME, (UInt32.MinValue, UInt32.MaxValue) },
        };

        /// <summary>
        /// Check if the value is between 'min' (inclusive) and 'max' (inclusive)
        /// </summary>
        /// <param name="value"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        public static bool IsInRange(double? value, double? min, double? max)
        {
            // Any null argument makes the result false. Both bounds are inclusive, so 5 in [5, 10]
            // is true.
            if (value == null || min == null || max == null)
            {
                return false;
            }
            
            if (value >= min && value <= max)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Check if the value (as double) is between 'min' (inclusive) and 'max' (inclusive)
        /// </summary>
        /// <param name="value"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        public static bool IsInRange(ReadOnlySpan<char> value, ReadOnlySpan<char> min, ReadOnlySpan<char> max)
        {
            var styles = NumberStyles.AllowLeadingWhite 
                | NumberStyles.AllowTrailingWhite 
                | NumberStyles.AllowLeadingSign 
                | NumberStyles.AllowDecimalPoint 
                | NumberStyles.AllowThousands 
                | NumberStyles.AllowExponent;

            // Text that does not parse makes the result false, as a null does in the overload above.
            // Parsing uses the current culture: where ',' is the decimal separator and '.' a group
            // separator, "1.5" reads as 15.
            return double.TryParse(value, styles, NumberFormatInfo.CurrentInfo, out var valueAsDouble)
                && double.TryParse(min, styles, NumberFormatInfo.CurrentInfo, out var minAsDouble)
                && double.TryParse(max, styles, NumberFormatInfo.CurrentInfo, out var maxAsDouble)
                && valueAsDouble >= minAsDouble && valueAsDouble <= maxAsDouble;
        }

        public static string ReplaceDecimalPlacesIfNecessary(string value)
        {
            // Every '.' becomes the current culture's decimal separator, so "1.5" becomes "1,5"
            // under a comma culture. Dots used as thousands separators are replaced too.
            return value.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
        }
        
        /// <summary>
        /// Check if the PLC type has a number format, used for all kind of 'BYTEs' 'INTs' 'REALs' 'LREALs' e.g.
        /// </summary>
        /// <param name="plcType"></param>
        /// <returns></returns>
        public static bool IsNumericType(PlcOpenSimpleDataTypes plcType)
        {
            // Only the four listed types are non-numeric; any other value, including DATETIME,
            // counts as numeric.
            return plcType switch
            {
                PlcOpenSimpleDataTypes.STRING => false,
                PlcOpenSimpleDataTypes.TIME => false,
                PlcOpenSimpleDataTypes.BOOL => false,
                PlcOpenSimpleDataTypes.WSTRING => false,
                _ => true,
            };
        }

        internal static Maybe<Issue> ValidateInRangeOfPlcDataType(PlcOpenSimpleDataTypes plcType, double? value, string nameOfValueDestination)
        {
            var typeAsString = plcType.ToString();

            //Check even Value is conform to PLC type
            if (plcType == PlcOpenSimpleDataTypes.STRING || !DatatypeLimits.ContainsKey(plcType))
            {
                // In this case no check is required here....
                return Maybe.Nothing<Issue>();
            }

            // Limits are doubles, so LINT and ULINT bounds are rounded: Int64.MaxValue becomes
            // 2^63 = 9223372036854775808, one above the real maximum.
            var min = DatatypeLimits[plcType].Item1;
            var max = DatatypeLimits[plcType].Item2;

            // A null value compares false both ways and therefore passes.
            if (value < min || value > max)
            {
                var infoText2 = $"Value in {nameOfValueDestination} must be " +
                               $"in range of {typeAsString} " +
                               $"limits ({min} - {max}) !";
                return Issue.Error(WellKnownProjectIssueIds.IssueValueOutOfRangePlcType, infoText2);
            }


            return Maybe.Nothing<Issue>();
        }

        public static bool IsPlcTimeFormat(string timeAsString)
        {
            // https://infosys.beckhoff.com/english.php?content=../content/1033/tcplcbase/9007199982978443.html&id=2622208076215579856
            // Plc-Open-Standard time format
            //TIME#10000D20H15M12S51MS

            var timeTrimmed = timeAsString.Trim();
            
            // timeAsString must not be null, since Trim would throw. The prefix "T#" or "TIME#" is
            // accepted, case-insensitive.
            if (string.IsNullOrEmpty(timeTrimmed))
            {
                return false;
            }

            bool hasValue = false;
            bool hasUnit = false;

            var prefixLength = timeTrimmed.StartsWith("TIME#", StringComparison.OrdinalIgnoreCase) ? 5 : 2;
            if (timeTrimmed.Length <= prefixLength + 1 || char.ToUpper(timeTrimmed[0]) != 'T' || char.ToUpper(timeTrimmed[prefixLength - 1]) != '#')
            {
                return false;
            }

            // Each unit must follow its own digits, and "MS" is one unit. Unit order and
            // repetition are not checked, so "T#1S1D" passes.
            for (var i = prefixLength; i < timeTrimmed.Length; i++)
            {
                var c = char.ToUpper(timeTrimmed[i]);

                if (!char.IsDigit(c) && !AllowedTimeUnits.Contains(c))
                {
                    return false;
                }

                if (char.IsDigit(c))
                {
                    hasValue = true;
                    hasUnit = false;
                }
                else
                {
                    if (!hasValue)
                    {
                        return false;
                    }

                    hasUnit = true;

                    if (i < timeTrimmed.Length - 1)
                    {
                        var nextChar = char.ToUpper(timeTrimmed[i + 1]);

                        if (c == 'M' && nextChar == 'S')
                        {
                            // Skips the 'S' of "MS" so it is not read as a separate seconds unit.
                            i++;
                        }
                        else
                        {
                            // After a unit that is not the last character, the next group must
                            // start with digits again, so "T#1HM" fails.
                            hasValue = false;
                            hasUnit = false;
                        }
                    }
                }
            }

            // The text must end with a unit: "T#1H30M" is true, "T#10" is false.
            return hasValue && hasUnit;
        }


        private static HashSet<char> AllowedTimeUnits = new HashSet<char> { 'D', 'H', 'M', 'S' };


        public static Maybe<Issue> DoesNotContain(string text, string pattern)
        {
            // The pattern is a regular expression; the callers pass "\." so any '.' rejects the
            // text. A null text makes Regex.IsMatch throw ArgumentNullException.
            if (Regex.IsMatch(text, pattern))
            {
                return Issue.Error(WellKnownProjectIssueIds.IssueValueOutOfRangePlcType, $"'{pattern}' is not allowed in '{text}'");
            }

            return Maybe.Nothing<Issue>();
        }
    }
}
