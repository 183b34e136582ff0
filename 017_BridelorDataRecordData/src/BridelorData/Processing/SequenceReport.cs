using System;
using System.Collections.Generic;

namespace Bridelor.DataRecord.Data.BridelorData.Processing;

/// <summary>Model for the report.</summary>
public record SequenceReport
{
    /// <summary>Sequence information.</summary>
    public SequenceReportInfo SequenceInfo { get; init; }

    /// <summary>Period start.</summary>
    public DateTimeOffset From { get; init; }

    /// <summary>Period end.</summary>
    public DateTimeOffset To { get; init; }

    /// <summary>Total count of events in period.</summary>
    public int CountCollectedEvents { get; init; }

    /// <summary>Total time in the sequence.</summary>
    public double SecondsTotalTime { get; init; }

    /// <summary>Seconds of manual time.</summary>
    public double SecondsManual { get; init; }

    /// <summary>Seconds of auto-selected time.</summary>
    public double SecondsAutoSelected { get; init; }

    /// <summary>Seconds of auto-released time.</summary>
    public double SecondsAutoReleased { get; init; }

    /// <summary>Percent manual from total.</summary>
    public double ManualPercent { get; init; }

    /// <summary>Percent auto-selected from total.</summary>
    public double AutomaticSelectedPercent { get; init; }

    /// <summary>Percent auto-released from total.</summary>
    public double AutomaticReleasesPercent { get; init; }

    /// <summary>Interlocks information.</summary>
    public List<ReportInfoInterlock> Interlocks { get; init; }

    /// <summary>Timeouts information.</summary>
    public List<ReportInfoTimeOut> Timeouts { get; init; }

    /// <summary>Step information.</summary>
    public List<ReportInfoStep> StepInfo { get; init; }
}
