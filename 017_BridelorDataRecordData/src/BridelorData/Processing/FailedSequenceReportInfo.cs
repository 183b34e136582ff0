/*
 * Carries a report's sequence information, its `From`/`To` window and a list of error messages.
 * The constructor leaves `SequenceInfo` and `Errors` non-null unless an initializer replaces them.
 */
using Bridelor.DataRecord.Data.BridelorData.File;

namespace Bridelor.DataRecord.Data.BridelorData.Processing;

public class FailedSequenceReportInfo
{
    public FailedSequenceReportInfo()
    {
        SequenceInfo = new SequenceReportInfo();
        Errors = new();
    }
    
    public SequenceReportInfo SequenceInfo { get; init; } 
    public DateTimeOffset From { get; init; }
    public DateTimeOffset To { get; init; }
    public List<string> Errors { get; init; }
}
