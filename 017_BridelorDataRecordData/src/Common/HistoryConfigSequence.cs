/*
 * Configuration node for one sequence within a hardware zone, listing its zones and steps. A new
 * sequence starts with OffsetIndexCmz 2, while a new plant starts with 0.
 */
using Calsavex.DataStorage.Model.Common;
using Bridelor.Project.Model.Types;


namespace Bridelor.DataRecord.Data.Common;

public class HistoryConfigSequence
{
    public HistoryConfigSequence()
    {
        GvlName = string.Empty;
        Name = string.Empty;
        OffsetIndexCmz = 2;
        Zones = [];
        Steps = [];
    }

    public string GvlName { get; set; }
    public Guid Id { get; set; }
    public string Name { get; set; }
    public int OffsetIndexCmz { get; set; }

    public List<HistoryConfigZone> Zones { get; set; }

    public List<HistoryConfigStep> Steps { get; set; }
}
