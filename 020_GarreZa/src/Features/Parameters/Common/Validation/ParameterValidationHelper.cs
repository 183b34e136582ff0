/*
 * Validates and corrects the values of a parameter table entry: an initial value as a BOOL or TIME
 * literal, a new minimum or maximum limit, and a change of PLC data type. A limit edit parses the
 * value and builds the candidate min/max pair. It may then rewrite the initial value to fit that
 * pair, and finally checks that min is below max and that the value fits the PLC type. A type
 * change first tries to replace the initial value with a default for the new type. Only when no
 * rule applies is the existing value checked, and both paths end in the same numeric range check
 * of limits and initial value.
 */
namespace GarreZa.Features.Parameters.Common.Validation;

using System;
using Calsavex.PlcOpen.Types;
using GarreZa.Features.Parameters.Common.Model;
using GarreZa.Pages.Helper;
using Bridelor.Project.Validation;

internal static class ParameterValidationHelper
{
    /// <summary>
    /// Also the value that ValidatePlcDatatypeValueBool accepts as false, so it doubles as the
    /// default set after a change to BOOL.
    /// </summary>
    private const string DefaultInitValueForBoolParameter = "FALSE";
    private const string DefaultInitValueForTimeParameter = "T#3S";

    public static ValidationResult ValidatePlcDatatypeValueBool(string initValue)
    {
        string trueBool = "TRUE";
        string falseBool = DefaultInitValueForBoolParameter;

        if (initValue == null)
        {
            return ValidationResult.From(false, ParametersResource.ParameterValidationHelper_InitValueCannotBeNull);
        }

        // Comparison ignores case and surrounding spaces, so " true " passes; the caller's string
        // itself is not changed.
        string value = initValue.Trim().ToUpper();
        if (value.Equals(trueBool) || value.Equals(falseBool))
        {
            return ValidationResult.Valid();
        }

        return ValidationResult.From(false, ParametersResource.ParameterValidationHelper_InitBool);
    }

    public static ValidationResult ValidatePlcDatatypeValueTime(string initValue)
    {
        if (initValue == null)
        {
            return ValidationResult.From(false, ParametersResource.ParameterValidationHelper_InitValueCannotBeNull);
        }

        bool isValidTime = ValueValidator.IsPlcTimeFormat(initValue);
        if (isValidTime)
        {
            return ValidationResult.Valid();
        }

        return ValidationResult.From(false, ParametersResource.ParameterValidationHelper_InitTimeInvalid);
    }

    /// <summary>
    /// useMin chooses which limit newValue replaces, and the other side keeps the entry's current
    /// value. A null value counts as valid without any check, and an unparsable one fails with the
    /// out-of-limit message and skips the rest.
    /// </summary>
    public static ValidationResult ValidateLimitValue(object newValue, ParameterTableEntry parameter, bool useMin, bool autoCorrectInitValue = false)
    {
        ValidationResult validationResult = ValidationResult.Valid();
        if (newValue == null)
        {
            return validationResult;
        }

        string newValueString = PlcOpenValueValidator.ReplaceDecimalplacesIfNecessary(newValue.ToString());
        double? newLimitMin = parameter.LimitMin;
        double? newLimitMax = parameter.LimitMax;

        bool isConvertible = double.TryParse(newValueString, out double result);
        if (isConvertible == false)
        {
            validationResult = ValidationResult.From(false, ParametersResource.ParameterValidationHelper_ValueOutLimit);
        }

        if (validationResult.IsValid)
        {
            string message;
            string columnName;
            if (useMin == true)
            {
                newLimitMin = result;
                columnName = "column min value";
                message = ParametersResource.ParameterValidationHelper_LimitMinLower;
            }
            else
            {
                newLimitMax = result;
                columnName = "column max value";
                message = ParametersResource.ParameterValidationHelper_LimitMaxHigher;
            }

            // The initial value is adjusted against the candidate limits before the min/max
            // comparison. It is therefore rewritten even when the new limit is rejected just
            // below.
            if (autoCorrectInitValue)
            {
                parameter.InitialValue = GetInitialValue(parameter.InitialValue, newLimitMin, newLimitMax);
                validationResult = ValidationResult.Valid();
            }

            // Equal limits also fail: with max 10, setting min to 10 gives 10 >= 10 and the
            // message for the edited side.
            if (newLimitMax.HasValue && newLimitMin.HasValue && newLimitMin >= newLimitMax)
            {
                validationResult.IsValid = false;
                validationResult.ErrorMessage = message;
            }

            if (validationResult.IsValid == true)
            {
                bool isNumericType = PlcOpenValueValidator.IsNumericType(parameter.PlcOpenType);
                if (isNumericType)
                {
                    validationResult = PlcOpenValueValidator.ValidatePlcDataType(parameter.PlcOpenType, result, columnName);
                }
            }
        }

        return validationResult;
    }

    /// <summary>
    /// An empty initial value is filled from the limits: min when set (unless both are set and min
    /// &gt;= max, which gives empty), otherwise max. A value that does not parse, including an
    /// empty one with no limits, comes back as "0", because the failed parse leaves initialValue at
    /// zero.
    /// </summary>
    private static string GetInitialValue(string initialValueString, double? min, double? max)
    {
        if (!string.IsNullOrEmpty(initialValueString) == false)
        {
            if (min.HasValue)
            {
                if (max.HasValue)
                {
                    if (min >= max)
                    {
                        return string.Empty;
                    }
                }

                return min.ToString();
            }

            if (max.HasValue)
            {
                return max.ToString();
            }
        }

        bool initialValueIsConvertible = double.TryParse(initialValueString, out double initialValue);
        // A value IsInRange rejects is clamped only when both limits exist and max >= min;
        // otherwise it is cleared. Example: min 0, max 100 and initial 150 return "100". An
        // accepted value comes back as the parsed double's ToString, so "5.0" becomes "5".
        if (initialValueIsConvertible == true && PlcOpenValueValidator.IsInRange(initialValue, min, max) == false)
        {
            if (!min.HasValue || !max.HasValue)
            {
                return string.Empty;
            }

            if ((max != null && min != null) && (max < min))
            {
                return string.Empty;
            }

            if (initialValue > max && max != null)
            {
                return max.ToString();
            }
            else if (initialValue < min && min != null)
            {
                return min.ToString();
            }
        }

        return initialValue.ToString();
    }

    /// <summary>
    /// Returns true when the type change was handled here. Checks run in order: a STRING target
    /// clears the value and an LTIME target leaves it unchanged. A TIME target from BOOL, numeric
    /// or STRING gets the TIME default. A numeric target from BOOL, LTIME or TIME gets 0 fitted to
    /// the limits, and a BOOL target from numeric, LTIME or STRING gets FALSE.
    /// </summary>
    public static bool ChangeInitValueFromTypeChange(Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes oldDataType, Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes newDataType, ParameterTableEntry parameter)
    {
        bool boolBecomesNumeric = oldDataType == Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes.BOOL && PlcOpenValueValidator.IsNumericType(newDataType);
        bool numericBecomesBool = PlcOpenValueValidator.IsNumericType(oldDataType) && newDataType == Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes.BOOL;
        bool stringBecomesBool = oldDataType == Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes.STRING && newDataType == Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes.BOOL;

        bool longTimeBecomesBool = oldDataType == Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes.LTIME && newDataType == Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes.BOOL;
        bool longTimeBecomesNumeric = oldDataType == Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes.LTIME && PlcOpenValueValidator.IsNumericType(newDataType);

        bool boolBecomesTime = oldDataType == Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes.BOOL && newDataType == Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes.TIME;
        bool numericBecomesTime = PlcOpenValueValidator.IsNumericType(oldDataType) && newDataType == Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes.TIME;
        bool stringBecomesTime = oldDataType == Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes.STRING && newDataType == Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes.TIME;

        bool timeBecomesNumeric = oldDataType == Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes.TIME && PlcOpenValueValidator.IsNumericType(newDataType);
        bool numericFromTime = oldDataType == Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes.TIME && PlcOpenValueValidator.IsNumericType(newDataType);

        bool isString = newDataType == Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes.STRING;
        bool isLongTime = newDataType == Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes.LTIME;

        if (isString)
        {
            parameter.InitialValue = string.Empty;
            return true;
        }

        if (isLongTime)
        {
            return true;
        }

        if (boolBecomesTime || numericBecomesTime || stringBecomesTime)
        {
            parameter.InitialValue = DefaultInitValueForTimeParameter;
            return true;
        }

        if (boolBecomesNumeric || longTimeBecomesNumeric || timeBecomesNumeric)
        {
            // 0 goes through GetInitialValue, so with limits 5 to 10 it becomes "5" once IsInRange
            // rejects it, and with only one limit an out-of-range 0 is cleared.
            parameter.InitialValue = GetInitialValue("0", parameter.LimitMin, parameter.LimitMax);
            return true;
        }

        if (numericBecomesBool || longTimeBecomesBool || stringBecomesBool || numericFromTime)
        {
            parameter.InitialValue = DefaultInitValueForBoolParameter;
            return true;
        }

        // Any other pair, such as BOOL to BOOL, is left to the caller's own checks.
        return false;
    }

    /// <summary>
    /// value must be a PlcOpenSimpleDataTypes or null, since the cast throws for anything else. The
    /// entry's PlcOpenType is read as the old type and is not updated here.
    /// </summary>
    public static ValidationResult ValidatePlcDataType(object value, ParameterTableEntry parameter)
    {
        var result = ValidationResult.Valid();
        if (value != null)
        {
            var newType = (PlcOpenSimpleDataTypes)value;
            var oldType = parameter.PlcOpenType;

            if (ChangeInitValueFromTypeChange(oldType, newType, parameter) == false)
            {
                if (newType == PlcOpenSimpleDataTypes.BOOL)
                {
                    var initialValueBoolValidationResult = ValidatePlcDatatypeValueBool(parameter.InitialValue);
                    if (!initialValueBoolValidationResult.IsValid)
                    {
                        // An invalid BOOL or TIME initial value is replaced by the default and
                        // reported as valid at once, skipping the range check below.
                        parameter.InitialValue = DefaultInitValueForBoolParameter;
                        return result;
                    }
                }

                if (newType == PlcOpenSimpleDataTypes.TIME)
                {
                    var initialValueTimeValidationResult = ValidatePlcDatatypeValueTime(parameter.InitialValue);
                    if (!initialValueTimeValidationResult.IsValid)
                    {
                        parameter.InitialValue = DefaultInitValueForTimeParameter;
                        return result;
                    }
                }
            }

            result = ValidateColumnPlcDataType(newType, parameter.InitialValue, parameter.LimitMin, parameter.LimitMax);
        }

        return result;
    }

    private static ValidationResult ValidateColumnPlcDataType(Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes newDataType, string initialValue, double? limitMin, double? limitMax)
    {
        ValidationResult result = ValidationResult.Valid();

        // The range check needs both limits and an initial value; if any of them is missing, the
        // result is valid.
        if (!limitMin.HasValue || !limitMax.HasValue || string.IsNullOrEmpty(initialValue))
        {
            return result;
        }

        bool isNumericType = PlcOpenValueValidator.IsNumericType(newDataType);
        if (isNumericType == true)
        {
            result = ValidatePlcDatatypeValueRange(newDataType, limitMin, limitMax, initialValue);
        }

        return result;
    }

    /// <summary>
    /// Checks min, max, then the initial value against the PLC type, and returns the first failure.
    /// A non-numeric initial value fails even when both limits pass.
    /// </summary>
    private static ValidationResult ValidatePlcDatatypeValueRange(PlcOpenSimpleDataTypes plcType, double? min, double? max, string initialValue)
    {
        var result = PlcOpenValueValidator.ValidatePlcDataType(plcType, min, "column limit min");

        if (result.IsValid)
        {
            result = PlcOpenValueValidator.ValidatePlcDataType(plcType, max, "column limit max");
            if (result.IsValid)
            {
                var isInitValueDouble = double.TryParse(initialValue, out double initDouble);
                if (isInitValueDouble == true)
                {
                    result = PlcOpenValueValidator.ValidatePlcDataType(plcType, initDouble, "column initial value");
                }
                else
                {
                    result = ValidationResult.From(false, ParametersResource.ParameterValidationHelper_InitMustBeNumeric);
                }
            }
        }

        return result;
    }
}
