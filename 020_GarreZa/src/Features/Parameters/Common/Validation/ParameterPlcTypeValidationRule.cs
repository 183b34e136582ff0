/*
 * WPF binding rule that checks an entered value against the parameter's PLC data type through the
 * shared helper, with no STRING bypass, unlike the limit rules.
 */
using System.Windows.Controls;
using System.Globalization;

namespace GarreZa.Features.Parameters.Common.Validation;

internal class ParameterPlcTypeValidationRule : ValidationRule
{
    public Model.ParameterTableEntry Parameter { get; set; }
        
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        var result = ParameterValidationHelper.ValidatePlcDataType(value, Parameter);
        return new ValidationResult(result.IsValid, result.ErrorMessage);
    }
}
