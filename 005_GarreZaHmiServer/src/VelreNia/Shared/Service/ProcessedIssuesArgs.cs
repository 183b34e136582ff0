using Calsavex.Shared.Types.IssueHandling;

namespace GarreZa.Hmi.Server.VelreNia.Shared.Service;

/// <summary>The handled issues, most severe first, and whether issues of other severities came along.</summary>
public class ProcessedIssuesArgs : EventArgs
{
    public IReadOnlyList<Issue> Issues { get; init; } = [];
    public bool UnknownIssueOccured { get; init; }
}
