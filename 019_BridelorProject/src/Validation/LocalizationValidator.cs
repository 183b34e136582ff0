/*
 * Checks each localization in a collection and adds one issue for every failing entry. Each issue
 * points at the whole collection, not at the entry, and an empty collection yields an empty list.
 */
using Bridelor.Project.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Types;
using Calsavex.Shared.Types.IssueHandling;
using Calsavex.Shared.Types.Maybe;

namespace Bridelor.Project.Validation;

public static class LocalizationValidator
{
    internal static List<ProjectValidationIssue> Validate(LocalizationCollectionDto collection)
    {
        var issues = new List<ProjectValidationIssue>();

        foreach (var localization in collection.Localizations)
        {
            var issue = Validate(localization);
            if (issue.HasValue)
                issues.Add(IssueConverter.Convert(collection, issue.Value));
        }

        return issues;
    }

    private static Maybe<Issue> Validate(LocalizationDto localization)
    {
        // Make sure that a custom localization key is not empty
        if (localization.Type is LocalizationType.Custom && string.IsNullOrWhiteSpace(localization.Key))
            return Issue.Error(WellKnownProjectIssueIds.IssueLocalizationCustomKeyEmpty, "A Localization key must not be empty.");

        return Maybe.Nothing<Issue>();
    }
}
