/*
 * Checks an initial value typed into a WPF binding against the entry in Parameter, which must be
 * set before Validate runs because it is read without a null check. Commas are rejected before any
 * other rule. BOOL and TIME values go to ParameterValidationHelper, while numeric types are parsed
 * and checked against visible limits and then the PLC type range. Every other type passes.
 */
namespace GarreZa.Features.Parameters.Common.Validation;

using System;
using System.Globalization;
using System.Windows.Controls;
using Calsavex.PlcOpen.Types;
using GarreZa.Features.Parameters.Common.Model;
using GarreZa.Pages.Helper;
using Bridelor.Project.Model.Types;
using ValidationResult = GarreZa.Pages.Helper.ValidationResult;

internal class ParamterInitialValueValidationRule : ValidationRule
{
    public ParameterTableEntry Parameter { get; set; }

    public override System.Windows.Controls.ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        ValidationResult validationResult = ValidationResult.Valid();

        // A null value becomes an empty string, so the type checks below see text instead of
        // throwing.
        if (value == null)
        {
            value = string.Empty;
        }

        if (value.ToString().Contains(","))
        {
            validationResult = ValidationResult.From(false, ParametersResource.ParamterInitialValueValidationRule_UseOnlyDots);
        }
        else
        {
            string valueString = PlcOpenValueValidator.ReplaceDecimalplacesIfNecessary(value.ToString());

            if (Parameter.PlcOpenType == Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes.BOOL)
            {
                var result = ParameterValidationHelper.ValidatePlcDatatypeValueBool(valueString);
                return new System.Windows.Controls.ValidationResult(result.IsValid, result.ErrorMessage);
            }
            else if (Parameter.PlcOpenType == Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes.TIME)
            {
                var result = ParameterValidationHelper.ValidatePlcDatatypeValueTime(valueString);
                return new System.Windows.Controls.ValidationResult(result.IsValid, result.ErrorMessage);
            }
            else if (PlcOpenValueValidator.IsNumericType(Parameter.PlcOpenType))
            {
                // On a failed parse result stays 0, but the invalid result then skips the PLC type
                // check further down.
                bool isConvertible = double.TryParse(valueString, out double result);
                if (isConvertible == true)
                {
                    // Parameters without limits (outputs) skip the min/max check but still get the
                    // PLC type range check below.
                    if (Parameter.IsLimitVisible)
                    {
                        if (Parameter.LimitMin.HasValue)
                        {
                            if (Parameter.LimitMin.Value > result)
                            {
                                validationResult = ValidationResult.From(false, ParametersResource.ParamterInitialValueValidationRule_InitLowerAsMin);
                            }
                        }

                        if (Parameter.LimitMax.HasValue)
                        {
                            // The max check runs only if the min check passed, so at most one
                            // limit message appears; with limits 0 to 100, an initial 150 gives
                            // the above-max message.
                            if (Parameter.LimitMax.Value < result && validationResult.IsValid)
                            {
                                validationResult = ValidationResult.From(false, ParametersResource.ParamterInitialValueValidationRule_InitHigherAsMax);
                            }
                        }
                    }
                }
                else
                {
                    validationResult = ValidationResult.From(false, ParametersResource.ParamterInitialValueValidationRule_InitValidNumber);
                }

                if (validationResult.IsValid)
                {
                    // Runs even when IsLimitVisible is false, so the parsed number always has to
                    // fit the PLC type.
                    validationResult = PlcOpenValueValidator.ValidatePlcDataType(Parameter.PlcOpenType, result, "column initial value");
                }
            }
        }

        return new System.Windows.Controls.ValidationResult(validationResult.IsValid, validationResult.ErrorMessage);
    }
}
