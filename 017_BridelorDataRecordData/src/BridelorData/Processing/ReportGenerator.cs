/*
 * Produces at most one report per `Process` call. It returns early when the report type is `None`
 * or when the scheduler does not yet allow a report. Otherwise it asks the scheduler for the next
 * time range, and the handler builds the report for that range from the sequence data. The
 * scheduler then records the range end as the last execution, and report-file cleanup runs. The
 * second constructor passes an `ISystemAdapter` to both helpers.
 */
using Calsavex.DataStorage.Model.Common;
using Calsavex.Shared.Types.Maybe;
using Bridelor.DataRecord.Data.Common;
using Bridelor.DataRecord.Data.BridelorData.Storage;

namespace Bridelor.DataRecord.Data.BridelorData.Processing;

public class ReportGenerator
{
    private ReportHandler _reportHandler;
    private ReportScheduler _reportScheduler;
    private HistoryConfigPlant _config;
    
    public ReportGenerator(HistoryConfigPlant config)
    {
        _config = config;
        _reportHandler = new ReportHandler(_config);
        _reportScheduler = new ReportScheduler(_config.ReportSettings);
    }
    
    public ReportGenerator(HistoryConfigPlant config, ISystemAdapter adapter)
    {
        _config = config;
        _reportHandler = new ReportHandler(_config, adapter);
        _reportScheduler = new ReportScheduler(_config.ReportSettings, adapter);
    }
    
    public async Task Process(IDataHandler<SequenceEventEntity> dataSequence)
    {
        if (_config.ReportSettings.ReportType == ReportType.None)
            return;

        if (!_reportScheduler.CanCreateReport())
            return;

        Maybe<DateTimeOffsetRange> range = _reportScheduler.GetNextReportRange();
        if (range.HasValue)
        {
            await _reportHandler.Handle(range.Value.Start, range.Value.End, _config, dataSequence);
            // The end time is recorded only after `Handle` has finished; if `Handle` throws, the
            // range stays unrecorded and the scheduler can offer it again.
            _reportScheduler.SetExecutionTime(range.Value.End);
        }
        
        // Remove lost report files
        await _reportHandler.CleanupRingPuffer();
    }
}
