/*
 * Formats `EventData` records as semicolon-separated text lines. The header variant prepends one
 * line naming the five columns in the same order as the data fields.
 */
namespace Bridelor.DataRecord.Data.BridelorData.RawData;

internal static class CsvHelper
{
    private const char Delimiter = ';';
    
    internal static string[] ToCsvLinesWithHeader(List<EventData> data)
    {
        List<string> lines = new List<string>
        {
            $"TimeStamp{Delimiter}EventGuid{Delimiter}EventType{Delimiter}Info1{Delimiter}Info2"
        };
        
        lines.AddRange(ToCsvLines(data));
        return lines.ToArray();
    }
    
    internal static string[] ToCsvLines(List<EventData> data)
    {
        List<string> lines = new List<string>();

        foreach (var eventData in data)
        {
            // The timestamp is written as stored, with no zone conversion, and a dash joins date
            // and time. The Guid uses format `N`, which gives 32 hex digits with no hyphens.
            // `EventType`, `Info1` and `Info2` are written as raw shorts, so unset info fields
            // appear as -1.
            lines.Add($"{eventData.TimeStampUtc.ToString("yyyy-MM-dd-HH:mm:ss.fff")}{Delimiter}{eventData.Source.ToString("N")}{Delimiter}" +
                      $"{eventData.EventType}{Delimiter}{eventData.Info1}{Delimiter}{eventData.Info2}");
        }

        return lines.ToArray();
    }
}
