/*
 * Validation result carrying dissolve output; Create sets only Data on a new instance and leaves
 * the inherited members at their defaults.
 */
using Bridelor.Project.Validation;

namespace Bridelor.Project.Build.Dissolve;

public class BridelorProjectDissolveResult<T> : ValidationResult<T> {
    public BridelorProjectDissolveResult() {

    }

    public static BridelorProjectDissolveResult<T> Create(T data) {
        return new BridelorProjectDissolveResult<T>() {
            Data = data
        };
    }
}
