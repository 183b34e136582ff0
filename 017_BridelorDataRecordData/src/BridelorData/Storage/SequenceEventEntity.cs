/*
 * Stored sequence event holding the decoded event type, the source Guid and the two info values
 * copied from the raw record.
 */
using Calsavex.DataStorage.Model.Sql;

namespace Bridelor.DataRecord.Data.BridelorData.Storage;

public class SequenceEventEntity : EntityBase
{
    public SequenceEventEntity()
    {
        
    }
    public SequenceEventType Type { get; set; }
    public Guid Source { get; set; }
    public short Info1 { get; set; }
    public short Info2 { get; set; }
}
