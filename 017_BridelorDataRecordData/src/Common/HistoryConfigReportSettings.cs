/*
 * Holds the report schedule that ReportHelper reads: which weekdays produce reports, a daily
 * from/to window, the report interval length, how many intervals to keep, and how long to wait
 * after a range ends before it is reported. By default all weekdays are on, with hourly intervals,
 * 48 kept and a 60-minute wait.
 */
using System.Text.Json.Serialization;


namespace Bridelor.DataRecord.Data.Common;

public class HistoryConfigReportSettings
{
    public HistoryConfigReportSettings()
    {
        ReportType = ReportType.None;
        Interval = ReportInterval.Hour;
        ReportFolderPath = string.Empty;
        ReportRingPufferSize = 48;
        EveryMonday = true;
        EveryTuesday = true;
        EveryWednesday = true;
        EveryThursday = true;
        EveryFriday = true;
        EverySaturday = true;
        EverySunday = true;
        WaitingTimeDataStorageInMinutes = 60;
    }

    public ReportType ReportType { get; set; }

    public ReportInterval Interval { get; set; }

    public int ReportRingPufferSize { get; set; }

    public int WaitingTimeDataStorageInMinutes { get; set; }

    public string ReportFolderPath { get; set; }

    public bool EveryMonday { get; set; }

    public bool EveryTuesday { get; set; }

    public bool EveryWednesday { get; set; }

    public bool EveryThursday { get; set; }

    public bool EveryFriday { get; set; }

    public bool EverySaturday { get; set; }

    public bool EverySunday { get; set; }

    /// <summary>
    /// The constructor leaves From and To at 0. ReportHelper returns no daily window when From is
    /// not strictly before To, so no reports are scheduled until these are set.
    /// </summary>
    public short FromHourEveryDay { get; set; }
    public short FromMinuteEveryDay { get; set; }

    public short ToHourEveryDay { get; set; }
    public short ToMinuteEveryDay { get; set; }
}
