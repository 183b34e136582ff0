/*
 * Holds one generated report: the time span it covers, the valid and failed per-sequence results,
 * and a Cmz list; the debugger shows the span as two short timestamps.
 */
using System.Diagnostics;

namespace Bridelor.DataRecord.Data.BridelorData.Processing;

[DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
public class BridelorStandardReport
{

    public DateTimeOffset From { get; init; }
    public DateTimeOffset To { get; init; }

    public List<SequenceReport> SequenceReports { get; init; }

    public List<FailedSequenceReportInfo> FailedSequenceReportInfos { get; init; }

    public List<ReportInfoCmz> Cmz { get; init; }

    internal string DebuggerDisplay
    {
        get
        {
            return From.ToString("yy.MM.dd HH:mm") + " - " + To.ToString("yy.MM.dd HH:mm");
        }
    }
}
