/*
 * WPF binding rule for a parameter's maximum limit: STRING parameters always pass, and every other
 * type is checked by the shared limit helper, whose outcome is wrapped into a ValidationResult.
 */
using System.Windows.Controls;
using System.Globalization;

namespace GarreZa.Features.Parameters.Common.Validation;

internal class ParameterLimitMaxValidationRule : ValidationRule
{
    public Model.ParameterTableEntry Parameter { get; set; }
        
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        if (Parameter.PlcOpenType == Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes.STRING)
        {
            return ValidationResult.ValidResult;
        }
            
        // Only the third argument differs from the minimum rule, which passes true here.
        var result = ParameterValidationHelper.ValidateLimitValue(value, Parameter, false, false);
        return new ValidationResult(result.IsValid, result.ErrorMessage);
    }
}
