using System.Globalization;
using System.Windows.Controls;
using Calsavex.PlcOpen.Common;

namespace GarreZa.Validations;

/// <summary>
/// Accepts only names that are PLCopen identifiers, as the generated PLC code needs them.
/// </summary>
public class PlcConformNameRule : ValidationRule
{
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        var name = value?.ToString();
        return !string.IsNullOrEmpty(name) && PlcOpenHelper.IsNamePlcOpenConform(name)
            ? ValidationResult.ValidResult
            : new ValidationResult(false, $"'{name}' is no PLC conform name.");
    }
}

/// <summary>
/// Refuses a name that one of the other items already has.
/// </summary>
public class UniqueNameValidationRule : ValidationRule
{
    public ISet<string> OtherNames { get; init; } = new HashSet<string>();

    public override ValidationResult Validate(object value, CultureInfo cultureInfo) =>
        OtherNames.Contains(value?.ToString() ?? string.Empty)
            ? new ValidationResult(false, $"The name '{value}' already exists.")
            : ValidationResult.ValidResult;
}
