/*
 * Root configuration object: a plant with its service and report settings and its hardware zones,
 * each zone holding sequences in turn. The constructor gives every reference member a non-null
 * default, and OffsetIndexCmz starts at 0.
 */
namespace Bridelor.DataRecord.Data.Common;

public class HistoryConfigPlant
{
    public HistoryConfigPlant()
    {
        Settings = new HistoryConfigServiceSettings();
        ReportSettings = new HistoryConfigReportSettings();
        GvlName = string.Empty;
        Name = string.Empty;
        OffsetIndexCmz = 0;
        HardwareZones = [];
    }

    public HistoryConfigServiceSettings Settings { get; set; }

    public HistoryConfigReportSettings ReportSettings { get; set; }

    public Guid Id { get; set; }
    public string Name { get; set; }
    public string GvlName { get; set; }
    public int OffsetIndexCmz { get; set; }

    public List<HistoryConfigHardwareZone> HardwareZones { get; set; }
}
