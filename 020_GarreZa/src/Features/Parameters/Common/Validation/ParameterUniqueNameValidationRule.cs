/*
 * Rejects a parameter name that is blank or already held by another entry in Parameters; both
 * properties must be set before validation runs.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;

namespace GarreZa.Features.Parameters.Common.Validation;

public class ParameterUniqueNameValidationRule : ValidationRule
{
    public ObservableCollection<Model.ParameterTableEntry> Parameters { get; set; }
    public Model.ParameterTableEntry Parameter { get; set; }

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
        {
            return new ValidationResult(false, ParametersResource.ParameterNameValidationRule_EmptyName);
        }
            
        // With an empty collection or no edited entry, the duplicate scan is skipped, so any
        // non-blank name passes.
        if (Parameters.Any() && Parameter != null)
        {
            // ReferenceEquals skips the entry being edited, so it can keep its own name; the match
            // is case-sensitive, so "Speed" and "speed" do not clash.
            var hasMatch = Parameters.Any(p => ReferenceEquals(p, Parameter) is false && p.Name.Equals(value.ToString(), System.StringComparison.InvariantCulture));

            if (hasMatch)
            {
                return new ValidationResult(false, ParametersResource.ParameterViewModel_AlreadyExistingParameter);
            }
        }

        return ValidationResult.ValidResult;
    }
}
