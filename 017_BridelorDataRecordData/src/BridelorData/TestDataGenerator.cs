/*
 * Generates a test sequence of raw events and writes it as a CSV file with a header.
 * `CreateTestDataCsv` starts 100 hours before now and names the file from a fixed Guid string plus
 * the number 1. `CreateTestData` adds a ready-to-start event, a block of mode changes, a first
 * step change and a check. It then repeats a cycle of step changes, checks and mode changes until
 * the running timestamp passes the current time. `EventFactory` builds every record.
 */
using Bridelor.DataRecord.Data.BridelorData.RawData;
using Bridelor.DataRecord.Tests.TestHelper;

namespace Bridelor.DataRecord.Data.BridelorData;

public static class TestDataGenerator
{
    public static void CreateTestDataCsv(string folderPath)
    {
        string guid = "2EDA24EE37FE4212B10C5EE24F91C5A1";
        
        var fileName = $"SEQ_{guid}_{1}.csv";
        var filePath = Path.Combine(folderPath, fileName);
        
        // Starting 100 hours back makes the loop below run many cycles: 360000 seconds, less the
        // 170 spent before the loop, divided by 460 seconds per cycle gives roughly 783 cycles.
        var startUtc = DateTimeOffset.UtcNow.AddHours(-100);
        var csvLines = CsvHelper.ToCsvLinesWithHeader(CreateTestData(Guid.Parse(guid), 10, startUtc));
        
        System.IO.File.WriteAllLines(filePath, csvLines);
    }
    
    public static List<EventData> CreateTestData(Guid sequenceId, int minutesDelay, DateTimeOffset startUtc)
    {
        sequenceId = Guid.Parse("2EDA24EE37FE4212B10C5EE24F91C5A1");
        
        var nowUtc = DateTimeOffset.UtcNow;

        var list = new List<EventData>();

        var current = startUtc;
        
        list.Add(EventFactory.SeqReady2Start(current.AddSeconds(1), sequenceId));
        var data = GetInitData(sequenceId, current);
        list.AddRange(data);
        current = current.AddMinutes(1);

        list.Add(EventFactory.StepChange(startUtc, sequenceId, 0, 1));
        current = current.AddMinutes(1);

        list.Add(EventFactory.SequenceCheck(startUtc, sequenceId, 13));
        current = current.AddSeconds(50);
        
        // The loop condition is checked only at the top, so the last cycle can add events
        // timestamped up to 460 seconds after `nowUtc`.
        while (current < nowUtc)
        {
            // Each cycle adds 11 events, namely 4 step changes, 4 checks and the 3 mode changes
            // from `GetInitData`, and advances `current` by seven 50-second steps plus 10 and 100
            // seconds, 460 seconds in total.
            list.Add(EventFactory.StepChange(current, sequenceId, 1, 2));
            current = current.AddSeconds(50);
            list.Add(EventFactory.SequenceCheck(current, sequenceId, 13));
            
            current = current.AddSeconds(50);
            list.Add(EventFactory.StepChange(current, sequenceId, 2, 3));
            
            current = current.AddSeconds(50);
            list.Add(EventFactory.SequenceCheck(current, sequenceId, 13));
            current = current.AddSeconds(50);
            
            list.Add(EventFactory.StepChange(current, sequenceId, 4, 5));
            current = current.AddSeconds(50);
            list.Add(EventFactory.SequenceCheck(current, sequenceId, 13));
            
            current = current.AddSeconds(50);
            list.Add(EventFactory.StepChange(current, sequenceId, 5, 1));
            current = current.AddSeconds(50);
            list.Add(EventFactory.SequenceCheck(current, sequenceId, 13));
            
            current = current.AddSeconds(10);
            data = GetInitData(sequenceId, current);
            list.AddRange(data);
            current = current.AddSeconds(100);
        }

        return list;
    }

    /// <summary>
    /// Returns three mode-change events at the given start plus 0, 50 and 3 seconds.
    /// </summary>
    private static List<EventData> GetInitData(Guid sequenceId, DateTimeOffset startUtc)
            => [
                EventFactory.ManualRelease(startUtc, sequenceId),
                EventFactory.AutomaticSelected(startUtc.AddSeconds(50), sequenceId),
                EventFactory.AutoRelease(startUtc.AddSeconds(3), sequenceId),
            ];
}
