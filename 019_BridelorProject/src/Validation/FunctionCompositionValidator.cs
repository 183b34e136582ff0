/*
 * Checks function compositions and function-composition instances and turns each problem found
 * into a project issue. For each composition, its own name is checked first and then its body, so
 * one composition adds at most two issues. The body check stops at the first problem it finds and
 * returns only that one. Instance collections are checked the same way, but the body check there
 * confirms that every function a receiver uses exists in the function instances passed in.
 */
using Calsavex.Shared.Types;
using Calsavex.Shared.Types.Extensions;
using Calsavex.Shared.Types.IssueHandling;
using Calsavex.Shared.Types.Maybe;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Validation;

internal static class FunctionCompositionValidator
{
    internal static List<ProjectValidationIssue> Validate(List<FunctionCompositionDto> compositions)
    {
        var issues = new List<ProjectValidationIssue>();
        foreach (var c in compositions)
        {
            // The name check and the body check are independent, so a bad name does not stop the
            // receivers from being checked.
            var maybeNameIssue = ValidationHelper.ValidateVariableName(c.Name, string.Empty);
            if (maybeNameIssue.HasValue)
                issues.Add(IssueConverter.Convert(c, maybeNameIssue.Value));

            var maybeIssue = Validate(c);
            if (maybeIssue.HasValue)
                issues.Add(IssueConverter.Convert(c, maybeIssue.Value));
        }

        return issues;
    }

    private static Maybe<Issue> Validate(FunctionCompositionDto item)
    {
        var taken = new HashSet<string>();
        // An empty receiver list is reported on its own, before any receiver is looked at.
        if (!item.Receivers.Any())
            return Issue.Error(WellKnownProjectIssueIds.IssueCompositionMustHaveAtLeastOneReceiver,
                "Composition must contain at least one receiver.");

        foreach (var r in item.Receivers)
        {
            var maybeNameIssue = ValidationHelper.ValidateVariableName(r.Name, string.Empty);
            if (maybeNameIssue.HasValue)
                return maybeNameIssue;

            // The default string comparer is ordinal and case-sensitive, so "Pump" and "pump" both
            // pass. The name is added only after this check, so the second receiver with a
            // repeated name is the one reported.
            if (taken.Contains(r.Name))
                return Issue.Error(WellKnownProjectIssueIds.IssueReceiverNameAlreadyExists,
                    $"Another receiver with the same name already exists. '{r.Name}'");
            taken.Add(r.Name);

            // A receiver whose interface id has an empty Guid counts as having no interface
            // selected.
            if (r.FunctionInterface.Guid.IsEmpty())
                return Issue.Error(WellKnownProjectIssueIds.IssueReceiverMustHaveAnDefinedInterface,
                    $"A function interface must be selected for receiver. '{r.Name}'");
        }

        return Maybe.Nothing<Issue>();
    }

    internal static List<ProjectValidationIssue> Validate(FunctionCompositionInstanceCollectionDto collection,
        List<FunctionInstanceDto> functionInstances)
    {
        var issues = new List<ProjectValidationIssue>();

        foreach (var c in collection.Instances)
        {
            var maybeNameIssue = ValidationHelper.ValidateVariableName(c.Name, string.Empty);
            if (maybeNameIssue.HasValue)
                issues.Add(IssueConverter.Convert(collection.Id, c, maybeNameIssue.Value));

            var maybeIssue = Validate(c, functionInstances);
            if (maybeIssue.HasValue)
                issues.Add(IssueConverter.Convert(collection.Id, c, maybeIssue.Value));
        }

        return issues;
    }

    private static Maybe<Issue> Validate(FunctionCompositionInstanceDto item,
        List<FunctionInstanceDto> functionInstances)
    {
        // ToDictionary throws if two function instances share an Id. The lookup is rebuilt for
        // every composition instance checked.
        var functions = functionInstances.ToDictionary(r => r.Id);
        // Only the first missing function id is reported, and the message names the receiver that
        // holds it.
        foreach (var r in item.Receivers)
        foreach (var id in r.UsedFunctions)
            if (!functions.ContainsKey(id))
                return Issue.Error(WellKnownProjectIssueIds.IssueFunctionInstanceCannotBeFound,
                    $"Cannot find function instance in receiver '{r.Name}'.");

        return Maybe.Nothing<Issue>();
    }
}
