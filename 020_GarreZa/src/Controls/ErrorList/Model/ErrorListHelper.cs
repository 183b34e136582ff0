using Bridelor.Project.Model.Ids;
using Bridelor.Project.Validation;
using Calsavex.Shared.Types.IssueHandling;

namespace GarreZa.Controls.ErrorList.Model;

/// <summary>
/// Turns validation and task issues into entries of the error list.
/// </summary>
internal static class ErrorListHelper
{
    /// <summary>
    /// One entry per issue, pointing at the project item the issue is about.
    /// </summary>
    internal static List<ErrorListEntry> MapToErrorListEntries(ProjectConfigurationId projectId, IEnumerable<ProjectValidationIssue> issues) =>
        issues.Select(issue => new ErrorListEntry
        {
            Id = new ErrorEntryId(issue.Issue.Id.Guid),
            Severity = MapSeverity(issue.Issue.Severity),
            Description = issue.Issue.Message,
            ErrorSource = issue.ProjectItemInfo?.Name ?? string.Empty,
            ProjectId = projectId,
            TypeId = issue.ProjectItemInfo?.TypeId ?? default,
            InstanceId = issue.ProjectItemInfo?.InstanceId ?? default
        }).ToList();

    /// <summary>
    /// An entry that points at no project item, for an issue of the given source.
    /// </summary>
    internal static ErrorListEntry CreateUnknownErrorListEntry(string source, Issue issue) => new()
    {
        Id = new ErrorEntryId(issue.Id.Guid),
        Severity = MapSeverity(issue.Severity),
        Description = issue.Message,
        ErrorSource = source
    };

    private static ErrorListSeverity MapSeverity(Severity severity) => severity switch
    {
        Severity.Error or Severity.Fatal => ErrorListSeverity.Error,
        Severity.Warning => ErrorListSeverity.Warning,
        _ => ErrorListSeverity.Info
    };
}
