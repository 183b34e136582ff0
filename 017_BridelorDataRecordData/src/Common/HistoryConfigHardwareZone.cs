/*
 * Configuration node for one hardware zone, holding its sequences. The constructor sets empty
 * strings and an empty list, so none of them start out null.
 */
namespace Bridelor.DataRecord.Data.Common;

public class HistoryConfigHardwareZone
{
    public HistoryConfigHardwareZone()
    {
        GvlName = string.Empty;
        Name = string.Empty;
        Sequences = [];
    }

    public Guid Id { get; set; }
    public string Name { get; set; }
    public string GvlName { get; set; }

    public List<HistoryConfigSequence> Sequences { get; set; }
}
