/*
 * One step transition: time spent in the previous step, its length in whole milliseconds, and the
 * step numbers on both sides.
 */
namespace Bridelor.DataRecord.Data.BridelorData.Processing;

public class ReportInfoStepChange
{
    public DateTimeOffset From { get; set; }
    public DateTimeOffset To { get; set; }

    public int StepTimeMilliseconds { get; set; }

    public int NumberToStep { get; set; }
    public int NumberFromStep { get; set; }
}
