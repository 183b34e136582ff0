/*
 * Report entry giving the time a step timeout event was recorded.
 */
namespace Bridelor.DataRecord.Data.BridelorData.Processing;

public class ReportInfoTimeOut
{
    public DateTimeOffset Timestamp { get; set; }
}
