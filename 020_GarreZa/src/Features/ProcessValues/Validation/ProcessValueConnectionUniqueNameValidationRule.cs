/*
 * A WPF validation rule for a connection name. It rejects a name that is null or whitespace. When
 * both the collection and the row being edited are set, it also rejects a name that another row
 * already uses.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using GarreZa.Features.ProcessValues.Model;

namespace GarreZa.Features.ProcessValues.Validation;

internal class ProcessValueConnectionUniqueNameValidationRule : ValidationRule
{
    internal ObservableCollection<ProcessValueConnectionTableEntry>? Connections { get; set; }

    internal ProcessValueConnectionTableEntry? CurrentConnection { get; set; }

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        if (value is null || string.IsNullOrWhiteSpace(value.ToString()))
        {
            return new ValidationResult(false, ProcessValuesResource.ProcessValueConnectionNameValidationRule_EmptyName);
        }

        // If either property is unset, only the blank check applies.
        if (this.Connections is not null && this.CurrentConnection is not null)
        {
            // Rows are compared by reference, which leaves the edited row out, so keeping its own
            // name passes. The invariant-culture comparison is case-sensitive, so "Pump" and
            // "pump" do not clash.
            var uniqueName = Connections.Any(c => c != this.CurrentConnection && c.Name.Equals(value.ToString(), StringComparison.InvariantCulture));
            if (uniqueName)
            {
                return new ValidationResult(false, ProcessValuesResource.ProcessValueConnectionViewModel_AlreadyExistingProcessValueConnection);
            }
        }
        
        return ValidationResult.ValidResult;
    }
}
