/*
 * Raw event record. `EventType` holds a numeric code, and `Info1` and `Info2` default to -1.
 */
namespace Bridelor.DataRecord.Data.BridelorData.RawData;

public class EventData
{
    public DateTime TimeStampUtc { get; set; }
    public Guid Source { get; set; }
    public short EventType { get; set; }
    public short Info1 { get; set; } = -1;
    public short Info2 { get; set; } = -1;
}
