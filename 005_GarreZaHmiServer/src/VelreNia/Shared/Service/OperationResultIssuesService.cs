using Calsavex.Shared.Types.IssueHandling;

namespace GarreZa.Hmi.Server.VelreNia.Shared.Service;

/// <summary>
/// Keeps the issues whose severity was given to Init, most severe first; any other issue only marks
/// the result as holding an unknown issue.
/// </summary>
internal class OperationResultIssuesService : IOperationResultIssuesService
{
    private IReadOnlyList<Severity> _severities = [];

    public event EventHandler<ProcessedIssuesArgs>? OnIssuesProcessed;

    public void Init(IReadOnlyList<Severity> severities) => _severities = severities;

    public Task ProcessIssuesAsync(IReadOnlyList<Issue> issues)
    {
        var args = new ProcessedIssuesArgs
        {
            Issues = issues.Where(i => _severities.Contains(i.Severity)).OrderByDescending(i => i.Severity).ToList(),
            UnknownIssueOccured = issues.Any(i => !_severities.Contains(i.Severity))
        };
        OnIssuesProcessed?.Invoke(this, args);
        return Task.CompletedTask;
    }
}
