/*
 * Report entry holding a timestamp that only the class itself can set.
 */
namespace Bridelor.DataRecord.Data.BridelorData.Processing;

public class ReportInfoCmz
{
    public DateTimeOffset Timestamp { get; private set; }
}
