/*
 * A stored event entity recording which source raised it, the kind of source, the event type and
 * the trigger type.
 */
using Calsavex.DataStorage.Model.Sql;


namespace Bridelor.DataRecord.Data.Common;

public class HistoryEvent : EntityBase
{
    public Guid Source { get; set; }
    public SourceType SourceType { get; set; }
    public HistoryEventType Type { get; set; }
    public EventTriggerType TriggerType { get; set; }
}
