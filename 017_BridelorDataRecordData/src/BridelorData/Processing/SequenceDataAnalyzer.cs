/*
 * Turns a flat list of sequence events into one SequenceReport per source sequence. Events are
 * grouped by Source and sorted by CreatedAt. GetStartSnapShot then rebuilds the step and mode in
 * force at the window start from earlier events. ReportSummarizer.Collect walks the events inside
 * the window and passes a CollectionSnapshot from call to call. Along the way it times each step
 * between step changes, adds up time in manual, automatic-selected and automatic-released mode
 * between mode changes, and gathers interlock and timeout events. The totals are finally copied
 * into a SequenceReport, with names looked up through PlantLookupValues.
 */
using Bridelor.DataRecord.Data.Common;
using Bridelor.DataRecord.Data.BridelorData.Storage;

namespace Bridelor.DataRecord.Data.BridelorData.Processing;

public class SequenceDataAnalyzer
{
    /// <summary>
    /// Each group holds at least one event, so every source seen in the data yields exactly one
    /// report; empty data yields an empty list.
    /// </summary>
    internal static List<SequenceReport> GetReportsPerSequence(DateTimeOffsetRange range, IEnumerable<SequenceEventEntity> data, PlantLookupValues plantLookupValues)
    {
        var returned = new List<SequenceReport>();
        var dictionary = new Dictionary<Guid, List<SequenceEventEntity>>();

        foreach (var d in data)
        {
            if (!dictionary.ContainsKey(d.Source))
            {
                dictionary.Add(d.Source, new List<SequenceEventEntity>());
            }

            dictionary[d.Source].Add(d);
        }

        foreach (var pair in dictionary)
        {
            returned.Add(GetReport(range, pair.Value, plantLookupValues));
        }

        return returned;
    }

    internal static SequenceReport GetReport(DateTimeOffsetRange range, List<SequenceEventEntity> data, PlantLookupValues plantLookupValues)
    {
        // Chronological order matters: both the start snapshot and each step duration depend on
        // the previous event in time.
        var ordered = data.OrderBy(ev => ev.CreatedAt).ToList();

        var snapshot = GetStartSnapShot(range.Start, ordered);
        var sum = new ReportSummarizer();


        // All events in a group share one Source, so the first event gives the id; an empty list
        // leaves Guid.Empty.
        var id = Guid.Empty;
        if (data.Count > 0)
        {
            id = data[0].Source;
        }

        foreach (var entity in ordered)
        {
            // Both window bounds are inclusive; earlier and later events only feed the start
            // snapshot.
            if (entity.CreatedAt >= range.Start)
            {
                if (entity.CreatedAt <= range.End)
                {
                    // Collect returns the state after this event, which becomes the input for the
                    // next one.
                    snapshot = sum.Collect(entity, snapshot);
                }
            }
        }

        return new()
        {
            SequenceInfo = CreateSequenceInfo(id, plantLookupValues),
            From = sum.From,
            To = sum.To,
            CountCollectedEvents = sum.CountCollectedEvents,
            SecondsTotalTime = sum.SecondsTotalTime,
            ManualPercent = sum.ManualPercent,
            AutomaticSelectedPercent = sum.AutomaticSelectedPercent,
            AutomaticReleasesPercent = sum.AutomaticReleasesPercent,
            SecondsManual = sum.SecondsManual,
            SecondsAutoSelected = sum.SecondsAutoSelected,
            SecondsAutoReleased = sum.SecondsAutoReleased,
            Interlocks = CreateInterlocks(sum, plantLookupValues),
            Timeouts = CreateTimeOuts(sum, plantLookupValues),
            StepInfo = CreateStepInfos(id, sum, plantLookupValues),
        };

    }

    /// <summary>
    /// A lookup that throws gives "Unknown" for name and description, while a null lookup result
    /// gives null for both.
    /// </summary>
    internal static SequenceReportInfo CreateSequenceInfo(Guid id, PlantLookupValues plantLookupValues)
    {
        try
        {
            var info = plantLookupValues.GetSequenceInfo(id);
            return new()
            {
                Id = id,
                SequenceName = info?.Name,
                SequenceDescription = info?.PlcName
            };
        }
        catch (Exception)
        {
            return new()
            {
                Id = id,
                SequenceName = "Unknown",
                SequenceDescription = "Unknown"
            };
        }

    }

    /// <summary>
    /// One entry per step number that was left at least once inside the window, named through the
    /// plant lookup.
    /// </summary>
    private static List<ReportInfoStep> CreateStepInfos(Guid id, ReportSummarizer sum, PlantLookupValues plantLookupValues)
    {
        var returned = new List<ReportInfoStep>();
        foreach (var pair in sum.StepChangesSortByNumber)
        {
            var item = new ReportInfoStep();
            var no = pair.Key;
            item.StepNo = no;
            item.StepName = plantLookupValues.GetStepNameByNumber(id, no);
            item.StepChanges = pair.Value;
            returned.Add(item);
        }

        return returned;
    }
    /// <summary>
    /// Only the creation time of each timeout event is kept.
    /// </summary>
    private static List<ReportInfoTimeOut> CreateTimeOuts(ReportSummarizer sum, PlantLookupValues plantLookupValues)
    {
        var returned = new List<ReportInfoTimeOut>();
        foreach (var interlock in sum.Timeouts)
        {
            var item = new ReportInfoTimeOut();
            item.Timestamp = interlock.CreatedAt;
            returned.Add(item);
        }

        return returned;
    }
    /// <summary>
    /// Only the creation time of each interlock event is kept.
    /// </summary>
    private static List<ReportInfoInterlock> CreateInterlocks(ReportSummarizer sum, PlantLookupValues plantLookupValues)
    {
        var returned = new List<ReportInfoInterlock>();
        foreach (var interlock in sum.Interlocks)
        {
            var item = new ReportInfoInterlock();
            item.Timestamp = interlock.CreatedAt;
            returned.Add(item);
        }

        return returned;
    }

    /// <summary>
    /// State at one point in time: the current step, when it began, and the mode flags; Automatic
    /// and AutomaticReleased can both be true.
    /// </summary>
    private class CollectionSnapshot
    {
        public DateTimeOffset LastStepChange { get; set; }
        public int StepNo { get; set; }

        public bool Manual { get; set; }

        public bool Automatic { get; set; }

        public bool AutomaticReleased { get; set; }
    }

    /// <summary>
    /// Two separate passes, because step and mode come from different event types. For example,
    /// step changes to 3 at 09:50 and to 5 at 10:05 with limit 10:00 give StepNo 3 and
    /// LastStepChange 09:50. With no step change before the limit, StepNo stays 0 and
    /// LastStepChange stays DateTimeOffset.MinValue.
    /// </summary>
    private static CollectionSnapshot GetStartSnapShot(DateTimeOffset limit, List<SequenceEventEntity> ordered)
    {
        var snapshot = new CollectionSnapshot();
        foreach (var sequenceEventEntity in ordered)
        {
            // The last step change at or before limit wins; the loop stops at the first one after
            // limit without applying it.
            if (sequenceEventEntity.Type == SequenceEventType.StepChange)
            {
                if (sequenceEventEntity.CreatedAt > limit)
                {
                    break;
                }

                var stepNo = (int) sequenceEventEntity.Info1;
                snapshot.StepNo = stepNo;
                snapshot.LastStepChange = sequenceEventEntity.CreatedAt;
            }
        }

        foreach (var sequenceEventEntity in ordered)
        {
            if (sequenceEventEntity.Type == SequenceEventType.ModeChange)
            {
                // Only mode change events stop the scan past limit; the first one after limit is
                // not applied.
                if (sequenceEventEntity.CreatedAt > limit)
                {
                    break;
                }

                // ManualReleased sets manual as the state.
                if (ValueConverter.ConvertSeqMode(sequenceEventEntity.Info1) == SequenceMode.ManualReleased)
                {
                    snapshot.Manual = true;
                    snapshot.Automatic = false;
                    snapshot.AutomaticReleased = false;
                }

                // Here each recognised mode replaces all three flags; an unrecognised mode value
                // leaves the flags as they were.
                if (ValueConverter.ConvertSeqMode(sequenceEventEntity.Info1) == SequenceMode.AutomaticSelected)
                {
                    snapshot.Manual = false;
                    snapshot.Automatic = true;
                    snapshot.AutomaticReleased = false;
                }

                if (ValueConverter.ConvertSeqMode(sequenceEventEntity.Info1) == SequenceMode.AutomaticReleased)
                {
                    snapshot.Manual = false;
                    snapshot.Automatic = true;
                    snapshot.AutomaticReleased = true;
                }
            }
        }

        return snapshot;
    }


    /// <summary>
    /// One instance per sequence report; its totals build up across successive Collect calls.
    /// </summary>
    private sealed class ReportSummarizer
    {
        /// <summary>
        /// Start of the span that the next counted mode change will credit: the first collected
        /// event, then each counted mode change.
        /// </summary>
        public DateTimeOffset _lastRelevantModeChange;
        private bool _startFound;
        public ReportSummarizer()
        {
            To = DateTimeOffset.MinValue;
            // The counters start just above zero, so a mode never entered reports a tiny positive
            // time rather than exactly zero.
            SecondsManual = 0.0000000000001d;
            SecondsAutoSelected = 0.0000000000001d;
            SecondsAutoReleased = 0.0000000000001d;
            Interlocks = new List<SequenceEventEntity>();
            Timeouts = new List<SequenceEventEntity>();
            StepChangesSortByNumber = new Dictionary<int, List<ReportInfoStepChange>>();
        }

        public DateTimeOffset From { get; private set; }
        public DateTimeOffset To { get; private set; }

        /// <summary>
        /// From is the first counted event of any type, but To moves only on counted mode changes,
        /// so total time ends at the last mode change. With no mode change, To stays at From and
        /// the total is zero.
        /// </summary>
        public double SecondsTotalTime => (To - From).TotalSeconds;

        /// <summary>
        /// For example, From 10:00 and To 11:00 give 3600 s; 900 s manual gives 25 percent.
        /// </summary>
        public double ManualPercent => SecondsManual / SecondsTotalTime * 100;

        public double AutomaticSelectedPercent => SecondsAutoSelected / SecondsTotalTime * 100;

        public double AutomaticReleasesPercent => SecondsAutoReleased / SecondsTotalTime * 100;
        public double SecondsManual { get; private set; }

        public double SecondsAutoSelected { get; private set; }

        public double SecondsAutoReleased { get; private set; }

        public int CountCollectedEvents { get; private set; }
        public List<SequenceEventEntity> Interlocks { get; private set; }
        public List<SequenceEventEntity> Timeouts { get; private set; }
        public Dictionary<int, List<ReportInfoStepChange>> StepChangesSortByNumber { get; private set; }

        /// <summary>
        /// Returns the snapshot for the next call. Events that are neither step nor mode changes
        /// return the old snapshot unchanged.
        /// </summary>
        internal CollectionSnapshot Collect(SequenceEventEntity entity, CollectionSnapshot oldSnapshot)
        {
            CountCollectedEvents += 1;

            // The first collected event of any type starts From, To and the mode clock. Time up to
            // the first mode change in the window is therefore credited to the mode
            // GetStartSnapShot found.
            if (!_startFound)
            {
                From = entity.CreatedAt;
                To = entity.CreatedAt;
                _lastRelevantModeChange = entity.CreatedAt;
                _startFound = true;
            }

            // The new snapshot copies only the step fields; the mode flags start false and are set
            // only by the branch that matches.
            var snapshot = new CollectionSnapshot();
            snapshot.LastStepChange = oldSnapshot.LastStepChange;
            snapshot.StepNo = oldSnapshot.StepNo;

            if (entity.Type != SequenceEventType.ModeChange)
            {
                if (entity.Type == SequenceEventType.Interlock)
                {
                    Interlocks.Add(entity);
                }

                if (entity.Type == SequenceEventType.StepTimeOut)
                {
                    Timeouts.Add(entity);
                }

                if (entity.Type == SequenceEventType.StepChange)
                {

                    // The transition is filed under the step being left, not the one entered.
                    if (!StepChangesSortByNumber.ContainsKey(oldSnapshot.StepNo))
                    {
                        StepChangesSortByNumber.Add(oldSnapshot.StepNo, new List<ReportInfoStepChange>());
                    }

                    // For example, LastStepChange at 10:00:00.000 and an event at 10:00:02.500
                    // give 2500 ms; the int cast drops fractions of a millisecond.
                    var diff = (entity.CreatedAt - oldSnapshot.LastStepChange).TotalMilliseconds;
                    var info = new ReportInfoStepChange()
                    {
                        From = oldSnapshot.LastStepChange,
                        To = entity.CreatedAt,
                        NumberFromStep = oldSnapshot.StepNo,
                        NumberToStep = entity.Info1,
                        StepTimeMilliseconds = (int)diff
                    };

                    StepChangesSortByNumber[oldSnapshot.StepNo].Add(info);

                    snapshot.LastStepChange = entity.CreatedAt;
                    snapshot.StepNo = entity.Info1;

                    // A step change does not alter the mode, so the flags carry over unchanged.
                    snapshot.Manual = oldSnapshot.Manual;
                    snapshot.AutomaticReleased = oldSnapshot.AutomaticReleased;
                    snapshot.Automatic = oldSnapshot.Automatic;

                    return snapshot;
                }

                return oldSnapshot;
            }

            var success = false;
            // ManualReleased leaves both automatic flags false. AutomaticSelected keeps
            // AutomaticReleased only if it was already set, and AutomaticReleased keeps Automatic
            // only if it was already set. Both clear Manual.
            if (ValueConverter.ConvertSeqMode(entity.Info1) == SequenceMode.ManualReleased)
            {
                snapshot.Manual = true;
                success = true;
            }

            if (ValueConverter.ConvertSeqMode(entity.Info1) == SequenceMode.AutomaticSelected)
            {
                if (oldSnapshot.AutomaticReleased)
                {
                    snapshot.AutomaticReleased = true;
                }

                snapshot.Automatic = true;
                success = true;
            }
            
            if (ValueConverter.ConvertSeqMode(entity.Info1) == SequenceMode.AutomaticReleased)
            {
                if (oldSnapshot.Automatic)
                {
                    snapshot.Automatic = true;
                }

                snapshot.AutomaticReleased = true;
                success = true;
            }

            // An unrecognised mode value is ignored: no time is credited and the mode clock does
            // not move.
            if (!success)
            {
                return oldSnapshot;

            }


            // The span since the previous counted mode change goes to every flag of the old
            // snapshot. For example, Automatic and AutomaticReleased both set, last change at
            // 10:00 and this one at 10:10, add 600 s to both automatic counters.
            var timeDiff = entity.CreatedAt - _lastRelevantModeChange;
            if (oldSnapshot.Manual)
            {
                SecondsManual += timeDiff.TotalSeconds;
            }

            if (oldSnapshot.Automatic)
            {
                SecondsAutoSelected += timeDiff.TotalSeconds;
            }

            if (oldSnapshot.AutomaticReleased)
            {
                SecondsAutoReleased += timeDiff.TotalSeconds;
            }
            
            if (entity.CreatedAt > To)
            {
                To = entity.CreatedAt;
            }

            // The next credited span starts at this mode change.
            _lastRelevantModeChange = entity.CreatedAt;

            return snapshot;
        }
    }
}
