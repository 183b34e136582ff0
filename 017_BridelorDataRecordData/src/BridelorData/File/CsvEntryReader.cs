/*
 * Reads semicolon-separated event CSV files into EventData records and passes each file's list to
 * DataProcessing.GetSequenceData, joining the results in argument order. ReadCommon checks that
 * the file exists and reads every line. ParseLines treats the first line as a header and keeps
 * only the lines TryParseEvent accepts, so malformed rows are dropped without error.
 */
using Bridelor.DataRecord.Data.BridelorData;
using Bridelor.DataRecord.Data.BridelorData.File;
using Bridelor.DataRecord.Data.BridelorData.RawData;
using Bridelor.DataRecord.Data.BridelorData.Storage;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Bridelor.DataRecord.Data.BridelorData.File;

public static class CsvEntryReader
{
    public static List<SequenceEventEntity> ReadSequenceFiles(params string[] csvFilePaths)
    {
        var entries = new List<SequenceEventEntity>();
        foreach (var csvFilePath in csvFilePaths)
        {
            // Each file's events go to GetSequenceData on their own, not merged with other files
            // first.
            var singleFileEntries = Processing.DataProcessing.GetSequenceData(ReadCommon(csvFilePath));
            entries.AddRange(singleFileEntries);
        }
        return entries;
    }

    internal static List<EventData> ReadCommon(string csvFilePath)
    {
        var entries = new List<EventData>();

        if (!System.IO.File.Exists(csvFilePath))
        {
            throw new FileNotFoundException($"File not found: {csvFilePath}");
        }

        var lines = System.IO.File.ReadAllLines(csvFilePath);
        // An empty or header-only file gives an empty list, while a missing file throws.
        if (lines.Length <= 1) // skip header
        {
            return entries;
        }

        return ParseLines(lines);
    }

    internal static List<EventData> ParseLines(string[] lines)
    {
        var entries = new List<EventData>();
        // Repeats the header-only check so callers passing lines directly get the same empty
        // result.
        if (lines.Length <= 1) 
        {
            return entries;
        }

        var dataLines = lines.Skip(1);

        foreach (var line in dataLines)
        {
            if (TryParseEvent(line, out var eventEntry))
            {
                entries.Add(eventEntry);
            }
        }
        return entries;
    }

    private static bool TryParseEvent(string line, out EventData eventLog)
    {
        // Assigned first because the out parameter must be set on every early false return.
        eventLog = new EventData();

        if (string.IsNullOrWhiteSpace(line)) return false;

        // Exactly five fields are required, so a missing or extra semicolon rejects the line.
        var parts = line.Split(';');
        if (parts.Length != 5) return false;

        // Needs a dash between date and time and exactly three millisecond digits, parsed with
        // invariant culture and no zone conversion.
        if (!DateTime.TryParseExact(parts[0], "yyyy-MM-dd-HH:mm:ss.fff",
            CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime timestamp))
            return false;

        if (!Guid.TryParse(parts[1], out var source))
            return false;

        // Values outside -32768..32767, such as "40000", fail here and the line is skipped.
        if (!short.TryParse(parts[2], out var eventType))
            return false;
        if (!short.TryParse(parts[3], out var info1))
            return false;
        if (!short.TryParse(parts[4], out var info2))
            return false;

        eventLog = new EventData
        {
            TimeStampUtc = timestamp,
            Source = source,
            EventType = eventType,
            Info1 = info1,
            Info2 = info2
        };

        return true;
    }
}
