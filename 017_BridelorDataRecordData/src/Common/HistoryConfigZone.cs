/*
 * Configuration of one zone in a sequence. LampIndex is init-only, so it is fixed once the object
 * is built.
 */
namespace Bridelor.DataRecord.Data.Common;

public class HistoryConfigZone
{
    public HistoryConfigZone()
    {
        Name = string.Empty;
        DisplayText = string.Empty;
    }

    public Guid Id { get; set; }
    public string Name { get; set; }
    public string DisplayText { get; set; }
    public int LampIndex { get; init; }
    public int LampPairIndex { get; set; }
}
