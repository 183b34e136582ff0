/*
 * Checks function structs: each struct's name, then its variables. At most two issues are added
 * per struct, and the variable pass returns at the first invalid or repeated name.
 */
using Calsavex.Shared.Types;
using Calsavex.Shared.Types.IssueHandling;
using Calsavex.Shared.Types.Maybe;
using Bridelor.Project.Model.Dto;

namespace Bridelor.Project.Validation;

internal static class FunctionStructValidator
{
    internal static List<ProjectValidationIssue> Validate(List<FunctionStructDto> items)
    {
        var issues = new List<ProjectValidationIssue>();
        foreach (var c in items)
        {
            var maybeNameIssue = ValidationHelper.ValidateVariableName(c.Name, string.Empty);
            if (maybeNameIssue.HasValue)
                issues.Add(IssueConverter.Convert(c, maybeNameIssue.Value));

            var maybeIssue = Validate(c);
            if (maybeIssue.HasValue)
                issues.Add(IssueConverter.Convert(c, maybeIssue.Value));
        }

        return issues;
    }

    private static Maybe<Issue> Validate(FunctionStructDto item)
    {
        var taken = new HashSet<string>();
        // A struct with no variables passes this check.
        foreach (var v in item.Variables)
        {
            var maybeNameIssue = ValidationHelper.ValidateVariableName(v.Name, string.Empty);
            if (maybeNameIssue.HasValue)
                return maybeNameIssue;

            // The name is recorded only after this test. With variables "a", "b", "a", the third
            // one is reported, and ordinal comparison lets "A" sit beside "a".
            if (taken.Contains(v.Name))
                return Issue.Error(WellKnownProjectIssueIds.IssueStructVariableNameAlreadyExists,
                    $"Another variable with the same name already exists. '{v.Name}'");
            taken.Add(v.Name);
        }

        return Maybe.Nothing<Issue>();
    }
}
