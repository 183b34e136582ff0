/*
 * Checks function interfaces: for each interface, its name and then its connection points. At most
 * two issues are added per interface, and the connection-point pass stops at the first bad or
 * repeated name.
 */
using Calsavex.Shared.Types;
using Calsavex.Shared.Types.IssueHandling;
using Calsavex.Shared.Types.Maybe;
using Bridelor.Project.Model.Dto;

namespace Bridelor.Project.Validation;

internal static class FunctionInterfaceValidator
{
    internal static List<ProjectValidationIssue> Validate(List<FunctionInterfaceDto> items)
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

    private static Maybe<Issue> Validate(FunctionInterfaceDto item)
    {
        var taken = new HashSet<string>();
        // Each point's name is checked before the duplicate test, so an invalid name is reported
        // even when it also repeats an earlier one.
        foreach (var cp in item.ConnectionPoints)
        {
            var maybeNameIssue = ValidationHelper.ValidateVariableName(cp.Name, string.Empty);
            if (maybeNameIssue.HasValue)
                return maybeNameIssue;

            // The comparison is ordinal, so names that differ only in case are treated as
            // distinct.
            if (taken.Contains(cp.Name))
                return Issue.Error(WellKnownProjectIssueIds.IssueConnectionPointNameAlreadyExists,
                    $"Another connection Point with the same name already exists. '{cp.Name}'");
            taken.Add(cp.Name);
        }

        return Maybe.Nothing<Issue>();
    }
}
