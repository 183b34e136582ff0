/*
 * Exercises the recorder's rules: well-formed CSV rows and closed sequence files, the analyzer's
 * time sums on hand-built events, failed reports read from an event store, the timing of the next
 * report range, and the deletion of old report files. Event places each event on Day and stamps it
 * from SequenceId unless a source is given. CreateConfig puts all given sequences into one
 * hardware zone. Files go into a per-test temporary folder that Dispose deletes with all its
 * contents.
 */
using Bridelor.DataRecord.Data.BridelorData.File;
using Bridelor.DataRecord.Data.BridelorData.Processing;
using Bridelor.DataRecord.Data.BridelorData.Storage;
using Bridelor.DataRecord.Data.Common;
using Bridelor.DataRecord.Data.Helper;

namespace Bridelor.DataRecord.Data.Tests;

/// <summary>
/// The rules the recorder service rests on: reading the PLC's CSV files, analysing a sequence's
/// events, failed reports, when a report is due, and how long report files are kept.
/// </summary>
public sealed class DataRecordRuleTests : IDisposable
{
    private static readonly Guid SequenceId = Guid.NewGuid();
    private static readonly DateTimeOffset Day = new(2025, 3, 3, 0, 0, 0, TimeSpan.Zero); // a Monday
    private readonly string _folder = Directory.CreateTempSubdirectory("datarecord").FullName;

    public void Dispose() => Directory.Delete(_folder, true);

    private static HistoryConfigPlant CreateConfig(params HistoryConfigSequence[] sequences) =>
        new() { HardwareZones = [new HistoryConfigHardwareZone { Id = Guid.NewGuid(), Sequences = [.. sequences] }] };

    /// <summary>
    /// For a ModeChange, Info1 holds the mode; for a StepChange, Info1 is the step entered and
    /// Info2 the step left, so Event(10, 10, StepChange, 3, 2) is reported as a change from step 2
    /// to step 3; unused info fields stay -1.
    /// </summary>
    private static SequenceEventEntity Event(int hour, int minute, SequenceEventType type, short info1 = -1, short info2 = -1, Guid? source = null) =>
        new() { Id = Guid.NewGuid(), CreatedAt = Day.AddHours(hour).AddMinutes(minute), Type = type, Source = source ?? SequenceId, Info1 = info1, Info2 = info2 };

    [Fact]
    public void CsvRows_AreReadOnlyWhenWellFormed_AndOnlyClosedSequenceFilesAreTaken()
    {
        // Only the second line is kept; each of the others is dropped: the header, a row with a
        // trailing sixth field, a space instead of a dash between date and time, a source that is
        // no GUID, an Info1 of 40000 (beyond short's 32767) and the empty line.
        var events = CsvEntryReader.ParseLines([
            "TimeStamp;EventGuid;EventType;Info1;Info2",
            "2025-03-03-14:05:09.123;2EDA24EE37FE4212B10C5EE24F91C5A1;1;4;3",
            "2025-03-03-14:05:09.123;2EDA24EE37FE4212B10C5EE24F91C5A1;1;4;3;",
            "2025-03-03 14:05:09.123;2EDA24EE37FE4212B10C5EE24F91C5A1;1;4;3",
            "2025-03-03-14:05:09.123;not-a-guid;1;4;3",
            "2025-03-03-14:05:09.123;2EDA24EE37FE4212B10C5EE24F91C5A1;1;40000;3",
            ""]);

        var single = Assert.Single(events);
        Assert.Equal(new DateTime(2025, 3, 3, 14, 5, 9, 123), single.TimeStampUtc);
        Assert.Equal(Guid.Parse("2EDA24EE-37FE-4212-B10C-5EE24F91C5A1"), single.Source);
        Assert.Equal((1, 4, 3), (single.EventType, single.Info1, single.Info2));
        // With 3 given, SEQ_A_3 is left out while SEQ_A_13 and SEQ_B_30 stay, so the number is
        // matched whole, not as a suffix; the CMZ file and the .txt file are left out as well.
        Assert.Equal(["/csv/SEQ_A_13.csv", "/csv/SEQ_B_30.csv"],
            FileFilter.FilterSequenceCsvFiles(["/csv/SEQ_A_13.csv", "/csv/SEQ_A_3.csv", "/csv/SEQ_B_30.csv", "/csv/CMZ_A_1.csv", "/csv/SEQ_A_1.txt"], 3));
    }

    [Fact]
    public void Analyzer_SumsModeTimesAndStepTimes_InsideTheRangeOnly()
    {
        var config = CreateConfig(new HistoryConfigSequence { Id = SequenceId, Name = "Filling", Steps = [new HistoryConfigStep { Number = 3, Name = "Close" }] });
        List<SequenceEventEntity> events =
        [
            Event(9, 50, SequenceEventType.ModeChange, 8),
            Event(9, 55, SequenceEventType.StepChange, 2, 1),
            Event(10, 0, SequenceEventType.ModeChange, 2),
            Event(10, 10, SequenceEventType.StepChange, 3, 2),
            Event(10, 20, SequenceEventType.Interlock, 4),
            Event(10, 25, SequenceEventType.StepChange, 4, 3),
            Event(10, 30, SequenceEventType.ModeChange, 1),
            Event(10, 40, SequenceEventType.StepTimeOut, 4),
            Event(10, 45, SequenceEventType.ModeChange, 8),
            Event(11, 30, SequenceEventType.ModeChange, 1),
        ];

        // Seven events fall inside 10:00 to 11:00. From and To are the first and last of them, so
        // the total is 45 min, or 2700 s. Mode 2 holds from 10:00 to 10:30, giving 1800 s auto
        // released. Mode 1 holds from 10:30 to 10:45, giving 900 s manual, and 900 / 2700 is 33.3
        // percent. Step 3 runs from 10:10 to 10:25, which is one change to step 4 after 15 min.
        var report = SequenceDataAnalyzer.GetReport(new(Day.AddHours(10), Day.AddHours(11)), events, new PlantLookupValues(config));

        Assert.Equal(7, report.CountCollectedEvents);
        Assert.Equal((Day.AddHours(10), Day.AddHours(10).AddMinutes(45)), (report.From, report.To));
        Assert.Equal(2700, report.SecondsTotalTime, 3);
        Assert.Equal(900, report.SecondsManual, 3);
        Assert.Equal(1800, report.SecondsAutoReleased, 3);
        Assert.Equal(100.0 / 3, report.ManualPercent, 3);
        var close = report.StepInfo.Single(step => step.StepNo == 3);
        Assert.Equal("Close", close.StepName);
        var change = Assert.Single(close.StepChanges);
        Assert.Equal((4, 15 * 60 * 1000), (change.NumberToStep, change.StepTimeMilliseconds));
        Assert.Equal(Day.AddHours(10).AddMinutes(20), Assert.Single(report.Interlocks).Timestamp);
        Assert.Equal(Day.AddHours(10).AddMinutes(40), Assert.Single(report.Timeouts).Timestamp);
        Assert.True(report.IsValid());
    }

    [Fact]
    public void Analyzer_StartsFromTheLastStepAndModeBeforeTheRange()
    {
        var config = CreateConfig(new HistoryConfigSequence { Id = SequenceId, Name = "Filling" });
        List<SequenceEventEntity> events =
        [
            Event(9, 0, SequenceEventType.ModeChange, 1),
            Event(9, 20, SequenceEventType.StepChange, 2, 1),
            Event(9, 30, SequenceEventType.ModeChange, 8),
            Event(9, 30, SequenceEventType.ModeChange, 2),
            Event(10, 10, SequenceEventType.StepChange, 3, 2),
            Event(10, 40, SequenceEventType.ModeChange, 1),
        ];
        // Automatic is selected five seconds before it is released.
        events[2].CreatedAt = events[2].CreatedAt.AddSeconds(-5);

        // Only 10:10 and 10:40 fall inside the range, a span of 1800 s. Mode 2, set at 9:30 before
        // the range, counts as auto released for all of it, and mode 1 at 10:40 closes the span,
        // so manual is 0. The change at 10:10 leaves step 2, which was entered at 9:20, so its
        // step time is 50 min.
        var report = SequenceDataAnalyzer.GetReport(new(Day.AddHours(10), Day.AddHours(11)), events, new PlantLookupValues(config));

        Assert.Equal(1800, report.SecondsAutoReleased, 3);
        Assert.Equal(0, report.SecondsManual, 3);
        var change = Assert.Single(Assert.Single(report.StepInfo).StepChanges);
        Assert.Equal((2, 3, 50 * 60 * 1000), (change.NumberFromStep, change.NumberToStep, change.StepTimeMilliseconds));
    }

    [Fact]
    public async Task Report_ListsSequencesWithTooFewOrNoEventsAsFailed()
    {
        var silent = new HistoryConfigSequence { Id = Guid.NewGuid(), Name = "Capping" };
        var config = CreateConfig(new HistoryConfigSequence { Id = SequenceId, Name = "Filling" }, silent);
        using var handler = await DataRecordJobTests.CreateSqLiteHandler(_folder);
        await handler.InsertAsync([Event(10, 5, SequenceEventType.ModeChange, 1), Event(10, 6, SequenceEventType.ModeChange, 1, source: Guid.NewGuid())]);

        var report = await new ReportHandler(config).CreateReport(Day.AddHours(10), Day.AddHours(11), config, handler);

        // No sequence has enough events for a report. Filling, with one event, fails the
        // event-count check. The foreign source is listed as Unknown. Capping has no events, so it
        // gets a failure that spans the whole requested range.
        Assert.Empty(report.SequenceReports);
        var failed = report.FailedSequenceReportInfos.ToDictionary(info => info.SequenceInfo.SequenceName!);
        Assert.Equal(["Filling", "Unknown", "Capping"], report.FailedSequenceReportInfos.Select(info => info.SequenceInfo.SequenceName));
        Assert.Contains("CountCollectedEvents is 1, but must be greater than 1.", failed["Filling"].Errors);
        Assert.Equal(["No Report for Sequence Capping available."], failed["Capping"].Errors);
        Assert.Equal((Day.AddHours(10), Day.AddHours(11)), (failed["Capping"].From, failed["Capping"].To));
    }

    [Fact]
    public void NextReportRange_FollowsIntervalDayWindowAndStorageWait()
    {
        var settings = new HistoryConfigReportSettings { Interval = ReportInterval.Hour, FromHourEveryDay = 6, ToHourEveryDay = 14, WaitingTimeDataStorageInMinutes = 60 };
        var lastExecuted = Day.AddHours(6);

        // The last run at 6:00 makes 6:00 to 7:00 the next hourly slice. It is due once 7:00 plus
        // the 60-minute storage wait has passed, so at 8:30 it is returned and at 7:30 nothing is.
        var next = ReportHelper.CalculateNextReportTime(settings, Day.AddHours(8).AddMinutes(30), lastExecuted);
        var waitingForStorage = ReportHelper.CalculateNextReportTime(settings, Day.AddHours(7).AddMinutes(30), lastExecuted);
        // Day is a Monday, so turning EveryMonday off leaves no range on that day.
        settings.EveryMonday = false;
        var dayOff = ReportHelper.CalculateNextReportTime(settings, Day.AddHours(8).AddMinutes(30), lastExecuted);

        Assert.Equal(new DateTimeOffsetRange(Day.AddHours(6), Day.AddHours(7)), next.Value);
        Assert.True(waitingForStorage.HasNoValue);
        Assert.True(dayOff.HasNoValue);
    }

    [Fact]
    public void NextReportRange_AfterADayOff_IsTheNextDaysFirstSlice()
    {
        var settings = new HistoryConfigReportSettings { Interval = ReportInterval.Hour, FromHourEveryDay = 6, ToHourEveryDay = 14, WaitingTimeDataStorageInMinutes = 60, ReportRingPufferSize = 24, EveryMonday = false };

        // The last run is a week back and Monday is off. At Tuesday 10:00 the range returned is
        // Tuesday's first slice of the 6 to 14 window, 6:00 to 7:00, and not a slice of an earlier
        // day.
        var next = ReportHelper.CalculateNextReportTime(settings, Day.AddDays(1).AddHours(10), Day.AddDays(-7));

        Assert.Equal(new DateTimeOffsetRange(Day.AddDays(1).AddHours(6), Day.AddDays(1).AddHours(7)), next.Value);
    }

    [Fact]
    public async Task ReportFiles_OlderThanTheRingPuffer_AreDeleted()
    {
        var config = new HistoryConfigPlant();
        config.ReportSettings.ReportFolderPath = _folder;
        config.ReportSettings.Interval = ReportInterval.Hour;
        config.ReportSettings.ReportRingPufferSize = 2;
        var now = DateTimeOffset.Now;
        // Report files are named from their time with ToReportFileName. With a ring of two hourly
        // reports, the file from three hours ago lies outside the ring and the one from an hour
        // ago inside it; notes.json is no report name and must survive.
        string old = Path.Combine(_folder, now.AddHours(-3).ToReportFileName());
        string kept = Path.Combine(_folder, now.AddHours(-1).ToReportFileName());
        string other = Path.Combine(_folder, "notes.json");
        foreach (var file in new[] { old, kept, other })
        {
            File.WriteAllText(file, "{}");
        }

        await new ReportHandler(config).CleanupRingPuffer();

        // Both sides are sorted because Directory.GetFiles returns the files in no set order.
        Assert.Equal(new[] { kept, other }.Order(), Directory.GetFiles(_folder).Order());
    }
}
