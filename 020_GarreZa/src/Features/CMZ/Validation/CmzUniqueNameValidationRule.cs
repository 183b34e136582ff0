/*
 * A WPF validation rule for a CMZ name that first rejects a null, blank or whitespace-only value,
 * then rejects a name already held by another entry in Cmzs. Names are compared with
 * case-sensitive, culture-invariant equality. Cmzs must be set before validation runs, because it
 * is read without a null check.
 */
using System;
using System.Linq;

namespace GarreZa.Features.CMZ.Validation
{
    public class CmzUniqueNameValidationRule : System.Windows.Controls.ValidationRule
    {
        public System.Collections.ObjectModel.ObservableCollection<GarreZa.Features.CMZ.Model.CmzTableEntry> Cmzs { get; set; }
        public GarreZa.Features.CMZ.Model.CmzTableEntry Cmz { get; set; }

        public override System.Windows.Controls.ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
            {
                return new System.Windows.Controls.ValidationResult(false, GarreZa.Features.CMZ.CmzResource.CmzUniqueNameValidationRule_EmptyName);
            }

            // Duplicate checking is skipped when the list is empty or no current entry is set.
            if (this.Cmzs.Any() && this.Cmz != null)
            {
                // ReferenceEquals leaves out the entry being edited, so keeping its own unchanged
                // name passes.
                var alreadyExists = this.Cmzs.Any(p => !ReferenceEquals(p, this.Cmz) && p.Name.Equals(value.ToString(), StringComparison.InvariantCulture));

                if (alreadyExists)
                {
                    return new System.Windows.Controls.ValidationResult(false, GarreZa.Features.CMZ.CmzResource.CmzViewModel_AlreadyExistingCmz);
                }
            }

            return System.Windows.Controls.ValidationResult.ValidResult;
        }
    }
}
