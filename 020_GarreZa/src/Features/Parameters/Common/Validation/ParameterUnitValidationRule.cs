/*
 * Restricts the unit text of TIME parameters to ms, s, m, h or d in any letter case; parameters of
 * every other type accept any unit, even an empty one.
 */
using System;
using System.Windows.Controls;
using System.Globalization;
using Calsavex.PlcOpen.Types;

namespace GarreZa.Features.Parameters.Common.Validation;

internal class ParameterUnitValidationRule : ValidationRule
{
    public Model.ParameterTableEntry Parameter { get; set; }
        
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        if (Parameter.PlcOpenType == PlcOpenSimpleDataTypes.TIME)
        {
            // Lowercasing lets "MS" or "H" pass; a null value throws here.
            var unit = value.ToString().ToLower();
            if (unit != "ms" && unit != "s" && unit != "m" && unit != "h" && unit != "d")
            {
                return new ValidationResult(false, ParametersResource.ParameterUnitValidationRule_InvalidUnit);
            }
        }
            
        return ValidationResult.ValidResult;
    }
}
