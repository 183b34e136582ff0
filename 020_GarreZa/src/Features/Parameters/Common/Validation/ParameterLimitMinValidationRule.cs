/*
 * Minimum-limit counterpart of the maximum rule, with the same STRING bypass and the same helper
 * call.
 */
using System.Windows.Controls;
using System.Globalization;

namespace GarreZa.Features.Parameters.Common.Validation;

internal class ParameterLimitMinValidationRule : ValidationRule
{
    public Model.ParameterTableEntry Parameter { get; set; }
        
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        // Parameter must be assigned before validation runs, or this access throws.
        if (Parameter.PlcOpenType == Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes.STRING)
        {
            return ValidationResult.ValidResult;
        }
            
        var result = ParameterValidationHelper.ValidateLimitValue(value, Parameter, true, false);
        return new ValidationResult(result.IsValid, result.ErrorMessage);
    }
}
