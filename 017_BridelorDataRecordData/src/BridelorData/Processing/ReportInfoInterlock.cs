/*
 * Report entry giving the time an interlock event was recorded.
 */
namespace Bridelor.DataRecord.Data.BridelorData.Processing;

public class ReportInfoInterlock
{
    public DateTimeOffset Timestamp { get; set; }
}
