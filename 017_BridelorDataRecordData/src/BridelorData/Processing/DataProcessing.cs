/*
 * Maps raw `EventData` records into storage entities, producing one entity per input in input
 * order; an empty input gives an empty list. Each entity gets a fresh Guid and a local-offset
 * timestamp. Sequence entities decode `EventType` with the sequence-event map, while CMZ entities
 * decode it with the CMZ map. `Info1` and `Info2` are copied unchanged, so -1 stays -1.
 */
using Bridelor.DataRecord.Data.BridelorData.RawData;
using Bridelor.DataRecord.Data.BridelorData.Storage;

namespace Bridelor.DataRecord.Data.BridelorData.Processing;

public static class DataProcessing
{
    public static List<SequenceEventEntity> GetSequenceData(IReadOnlyList<EventData> items)
    {
        List<SequenceEventEntity> entities = new List<SequenceEventEntity>();
        foreach (var item in items)
        {
            var dataPoint = new SequenceEventEntity
            {
                Id = Guid.NewGuid(), 
                Source = item.Source, 
                CreatedAt = ToLocalTimestampWithOffset(item.TimeStampUtc),
                Type = ValueConverter.ConvertSeqType(item.EventType),
                Info1 = item.Info1,
                Info2 = item.Info2
            };
            
            entities.Add(dataPoint);
        }
        
        return entities;
    }
    
    public static List<CmzEventEntity> GetCmzData(List<EventData> items)
    {
        List<CmzEventEntity> entities = new List<CmzEventEntity>();
        foreach (var item in items)
        {
            var dataPoint = new CmzEventEntity
            {
                Id = Guid.NewGuid(), 
                Source = item.Source, 
                CreatedAt = ToLocalTimestampWithOffset(item.TimeStampUtc),
                CmzType = ValueConverter.ConvertCmzType(item.EventType)
            };
            
            entities.Add(dataPoint);
        }
        
        return entities;
    }
    
    /// <summary>
    /// The value is treated as UTC whatever its `Kind`, then shown in the host's zone at the same
    /// instant; for example, 10:00 on a UTC+02:00 host becomes 12:00+02:00. A value of kind `Local`
    /// throws in the `DateTimeOffset` constructor unless the host offset is zero.
    /// </summary>
    private static DateTimeOffset ToLocalTimestampWithOffset(DateTime utxTimestamp)
    {
        return TimeZoneInfo.ConvertTime(new DateTimeOffset(utxTimestamp, TimeSpan.Zero), TimeZoneInfo.Local);
    }
}
