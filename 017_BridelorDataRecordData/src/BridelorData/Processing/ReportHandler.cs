/*
 * Builds a report for a time window from stored sequence events, writes it as JSON into the
 * configured report folder, and deletes old report files. Handle calls CreateReport. CreateReport
 * loads the events, has SequenceDataAnalyzer make one report per event source, splits those into
 * valid and failed entries, and adds a failure for each configured sequence that has no report.
 * BuildReport then derives the overall span from all entries. The config passed to Handle drives
 * the report's content, while the output folder and cleanup settings come from the constructor's
 * config. File access and the current time go through the ISystemAdapter set by Init.
 */
using Calsavex.DataStorage.Model.Common;
using Bridelor.DataRecord.Data.Common;
using Bridelor.DataRecord.Data.Helper;
using Bridelor.DataRecord.Data.BridelorData.Storage;

namespace Bridelor.DataRecord.Data.BridelorData.Processing;

public class ReportHandler
{
    private HistoryConfigPlant _config;
    private ISystemAdapter _systemAdapter;

    public ReportHandler(HistoryConfigPlant config)
    {
        _config = config;
        Init(new DefaultSystemAdapter());
    }

    public ReportHandler(HistoryConfigPlant config, ISystemAdapter adapter)
    {
        _config = config;
        Init(adapter);
    }
    internal void Init(ISystemAdapter adapter)
    {
        _systemAdapter = adapter;
    }
    public async Task Handle(DateTimeOffset from, DateTimeOffset to, HistoryConfigPlant config, IDataHandler<SequenceEventEntity> dataHandler)
    {
        if (!CanHandle(config, dataHandler))
        {
            return;
        }

        var creationResult = await CreateReport(from, to, config, dataHandler);

        // BuildReport leaves To at DateTimeOffset.MinValue (year 1) when no entry supplies an end,
        // for example when there are no reports and no configured sequences; such a report is not
        // written.
        if (creationResult.To.Year < 2000)
        {
            return;
        }

        WriteToFile(creationResult);
    }
    
    public async Task<BridelorStandardReport> CreateReport(DateTimeOffset from, DateTimeOffset to, HistoryConfigPlant config, IDataHandler<SequenceEventEntity> dataHandler)
    {
        // The query reaches one hour beyond each end. The analyzer counts only events inside
        // [from, to], but it reads the earlier events to recover the step and mode already in
        // force at from.
        var storageFrom = from.AddHours(-1);
        var storageTo = to.AddHours(1);

        var data = await dataHandler.GetByCreatedAtRangeAsync(storageFrom, storageTo);
        var values = new PlantLookupValues(config);
        var reports = SequenceDataAnalyzer.GetReportsPerSequence(new(from, to), data, values);


        var reportsValid = new List<SequenceReport>();
        var reportsInvalid = new List<FailedSequenceReportInfo>();

        // Ids of every sequence that produced a report, valid or not; the loop over configured
        // zones uses them to find sequences with no events at all.
        var reportsSeqIds = new HashSet<Guid>();
        foreach (var report in reports)
        {
            if (!reportsSeqIds.Contains(report.SequenceInfo.Id))
            {
                reportsSeqIds.Add(report.SequenceInfo.Id);
            }

            if (report.IsValid())
            {
                reportsValid.Add(report);
            }
            else
            {
                // An invalid report keeps its sequence identity and span, but only its error list
                // goes into the result.
                reportsInvalid.Add(new FailedSequenceReportInfo()
                {
                    SequenceInfo = report.SequenceInfo,
                    From = report.From,
                    To = report.To,
                    Errors = report.GetErrors()
                });
            }
        }

        // Each configured sequence absent from the loaded data gets a failure entry spanning the
        // requested window, so it appears in the report as missing.
        foreach (var zone in config.HardwareZones)
        {
            foreach (var sequence in zone.Sequences)
            {
                if (!reportsSeqIds.Contains(sequence.Id))
                {
                    var info = SequenceDataAnalyzer.CreateSequenceInfo(sequence.Id, values);
                    reportsInvalid.Add(new FailedSequenceReportInfo()
                    {
                        SequenceInfo = info,
                        From = from,
                        To = to,
                        Errors = new() { "No Report for Sequence " + info.SequenceName + " available." }
                    });
                }
            }
        }




        return BuildReport(config, reportsValid, reportsInvalid);
    }


    private void WriteToFile(BridelorStandardReport report)
    {

        // The file name is derived from the report's end time, so reports ending at the same time
        // map to the same file.
        var fileName = report.To.ToReportFileName();

        var outputPath = _config.ReportSettings.ReportFolderPath;
        // The folder is created before the write so a first report can be written to a fresh path.
        _systemAdapter.CreateFolder(outputPath);

        var filePath = Path.Combine(outputPath, fileName);

        _systemAdapter.WriteJson(report, filePath);
    }

    /// <summary>
    /// From becomes the earliest From and To the latest To across both lists. For example, a valid
    /// entry 08:00–09:00 and a failed entry 07:30–08:45 give 07:30–09:00. With both lists empty,
    /// From stays MaxValue and To stays MinValue.
    /// </summary>
    private static BridelorStandardReport BuildReport(HistoryConfigPlant config, List<SequenceReport> sequenceReports
        , List<FailedSequenceReportInfo> failedReports)
    {
        var from = DateTimeOffset.MaxValue;
        var to = DateTimeOffset.MinValue;
        foreach (var set in sequenceReports)
        {
            if (set.From < from)
            {
                from = set.From;
            }

            if (set.To > to)
            {
                to = set.To;
            }
        }

        foreach (var failed in failedReports)
        {
            if (failed.From < from)
            {
                from = failed.From;
            }
            
            if (failed.To > to)
            {
                to = failed.To;
            }
        }

        return new()
        {
            From = from,
            To = to,
            SequenceReports = sequenceReports,
            FailedSequenceReportInfos = failedReports,
        };

    }

    /// <summary>
    /// Returns true for any input, so Handle always goes on to create the report.
    /// </summary>
    private bool CanHandle(HistoryConfigPlant config, IDataHandler<SequenceEventEntity> data)
    {
        return true;
    }

    /// <summary>
    /// Deletes report files that fall before a cutoff computed from the interval, the ring size and
    /// the current time. The work runs synchronously and a completed task is returned.
    /// </summary>
    public Task CleanupRingPuffer()
    {
        var folder = _config.ReportSettings.ReportFolderPath;
        var existingFiles = _systemAdapter.GetFiles(folder);

        var minTime = ReportHelper.CalculateMinTimeToKeep(_config.ReportSettings.Interval, _config.ReportSettings.ReportRingPufferSize, _systemAdapter.Now);
        var deleteFiles = ReportHelper.GetFileNamesLower(minTime, existingFiles);
        foreach (var file in deleteFiles)
        {
            _systemAdapter.DeleteFile(file);
        }

        return Task.CompletedTask;
    }
}
