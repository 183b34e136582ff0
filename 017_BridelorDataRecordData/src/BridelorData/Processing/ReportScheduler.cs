/*
 * Decides when the next report may be created and keeps the last execution time as JSON in
 * ReportScheduleInfo.json under the history app data path. Every query rereads that file through
 * GetLastExecutionTime. If the file is missing, it is created holding the current time, so a fresh
 * start counts as a run that just happened. CanCreateReport gets the minimum report time and the
 * next range from ReportHelper. It allows creation only once one interval plus the storage waiting
 * time has passed beyond the later of the two. SetExecutionTime records a completed run in the
 * field and in the file.
 */
using Calsavex.Shared.Types.Maybe;
using Bridelor.DataRecord.Data.Common;
using Bridelor.DataRecord.Data.Helper;

namespace Bridelor.DataRecord.Data.BridelorData.Processing;

public class ReportScheduler
{
    private DateTimeOffset _lastExecutionTime;
    private ReportInterval _reportInterval;
    private int _reportWaitTimeForStorage;
    private string _filePath;
    private HistoryConfigReportSettings _reportSettings;
    private ISystemAdapter _systemAdapter;

    public static string GetFilePathScheduleInfo()
    {
        return Path.Combine(GlobalConstants.HistoryAppDataPath, "ReportScheduleInfo.json");
    }
    
    public ReportScheduler(HistoryConfigReportSettings reportSettings)
    {
        _filePath = GetFilePathScheduleInfo();
        _reportSettings = reportSettings;
        _reportInterval = reportSettings.Interval;
        _reportWaitTimeForStorage = reportSettings.WaitingTimeDataStorageInMinutes;

        Init(new DefaultSystemAdapter());
    }
    public ReportScheduler(HistoryConfigReportSettings reportSettings, ISystemAdapter systemAdapter)
    {
        _filePath = GetFilePathScheduleInfo();
        _reportSettings = reportSettings;
        _reportInterval = reportSettings.Interval;
        _reportWaitTimeForStorage = reportSettings.WaitingTimeDataStorageInMinutes;
        Init(systemAdapter);
    }

    internal void Init(ISystemAdapter adapter)
    {
        _systemAdapter = adapter;
        // Reading the last execution time here may already create the schedule file.
        _lastExecutionTime = GetLastExecutionTime();
    }
    public bool CanCreateReport()
    {
        var minReportTime = GetMinReportTime();
        if (minReportTime.HasNoValue)
        {
            return false;
        }

        var reportMinTime = minReportTime.Value;

        var nextReportRange = GetNextReportRange();

        if (nextReportRange.HasNoValue)
        {
            return false;
        }

        // The later of the minimum time and the next range's start is the point from which the
        // waiting time is measured.
        if (nextReportRange.Value.Start > reportMinTime)
        {
            reportMinTime = nextReportRange.Value.Start;
        }

        // For example, if GetIntervalTime yields one hour, the waiting time is 15 minutes and the
        // base time is 10:00, a report may be created from 11:15 on.
        var additionalTime = ReportHelper.GetIntervalTime(_reportInterval) + TimeSpan.FromMinutes(_reportWaitTimeForStorage);

        return _systemAdapter.Now >= reportMinTime + additionalTime;
    }
    
    public Maybe<DateTimeOffsetRange> GetNextReportRange()
    {
        var minReportTime = GetMinReportTime();
        if (minReportTime.HasNoValue)
        {
            return Maybe.Nothing<DateTimeOffsetRange>();
        }

        var reportMinTime = minReportTime.Value;

        var next = ReportHelper.CalculateNextReportTime(_reportSettings, _systemAdapter.Now, reportMinTime);
        if (next.HasNoValue)
        {
            return Maybe.Nothing<DateTimeOffsetRange>();
        }

        return next.Value;
    }

    private Maybe<DateTimeOffset> GetMinReportTime()
    {
        var lastExec = GetLastExecutionTime();

        return ReportHelper.CalculateNextMinReportTime(_reportSettings, _systemAdapter.Now, lastExec);
    }

    /// <summary>
    /// HandleFile first writes the current time if the file is absent, so the read normally
    /// succeeds. The else branch runs only if the file still does not exist afterwards.
    /// </summary>
    internal DateTimeOffset GetLastExecutionTime()
    {
        HandleFile(_filePath);
        if (_systemAdapter.FileExists(_filePath))
        {
            var obj = _systemAdapter.ReadJson<ReportScheduleInfo>(_filePath);
            _lastExecutionTime = obj.LastExecutionTime;
            return _lastExecutionTime;
        }
        else
        {
            _lastExecutionTime = _systemAdapter.Now;
            return _lastExecutionTime;
        }

    }

    private void HandleFile(string filePath)
    {
        if (!_systemAdapter.FileExists(filePath))
        {
            // Creates the parent directory directly rather than through the adapter before the
            // first write.
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            WriteFileEntry(_systemAdapter.Now);
        }
    }

    /// <summary>
    /// Callers record a finished run here; later scheduling decisions read this value back from the
    /// file.
    /// </summary>
    public void SetExecutionTime(DateTimeOffset executionTime)
    {
        _lastExecutionTime = executionTime;
        WriteFileEntry(executionTime);
    }

    private void WriteFileEntry(DateTimeOffset executionTime)
    {
        var obj = new ReportScheduleInfo()
        {
            LastExecutionTime = executionTime
        };
        _systemAdapter.WriteJson(obj, _filePath);
    }
}

/// <summary>
/// JSON shape of the schedule file.
/// </summary>
public class ReportScheduleInfo
{
    public DateTimeOffset LastExecutionTime { get; set; }
}
