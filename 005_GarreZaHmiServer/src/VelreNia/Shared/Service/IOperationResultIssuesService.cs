/*
 * Declares internal issue processing: Init takes the severities, ProcessIssuesAsync takes a list
 * of issues and OnIssuesProcessed reports the results.
 */
using Calsavex.Shared.Types.IssueHandling;

namespace GarreZa.Hmi.Server.VelreNia.Shared.Service;

internal interface IOperationResultIssuesService
{
    event EventHandler<ProcessedIssuesArgs> OnIssuesProcessed;

    void Init(IReadOnlyList<Severity> severities);

    Task ProcessIssuesAsync(IReadOnlyList<Issue> issues);
}
