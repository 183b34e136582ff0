/*
 * Decides which report time range is due, and names, finds and validates report files. Scheduling
 * runs from CalculateNextReportTime through CalculateNextMinReportTime to FindNextReportInterval.
 * The earliest time worth reporting is the latest of three times: the last run, the ring-buffer
 * keep limit and the start of the next enabled daily window. From there, each enabled day's window
 * is cut into hour or day ranges. The first range that ends after the last run, and whose end plus
 * the waiting time has passed, is returned. All members are static and keep no state between
 * calls.
 */
using System.Globalization;
using Calsavex.Shared.Types;
using Calsavex.Shared.Types.Maybe;
using Bridelor.DataRecord.Data.Common;
using Bridelor.DataRecord.Data.BridelorData.Processing;


namespace Bridelor.DataRecord.Data.Helper;

internal static class ReportHelper
{
    /// <summary>
    /// Literal prefix and suffix around a timestamp running from year to minute, then milliseconds
    /// and the offset (K). ToReportFileName and TryParsePrefix both use this format.
    /// </summary>
    private const string CustomReportFileFormat = "'Report_'yyyy_MM_dd_HH_mm_fffK'.json'";

    /// <summary>
    /// Only Day yields 24 hours; every other ReportInterval value falls back to one hour.
    /// </summary>
    internal static TimeSpan GetIntervalTime(ReportInterval reportInterval)
    {
        if (reportInterval == ReportInterval.Day)
        {
            return TimeSpan.FromHours(24);
        }
        return TimeSpan.FromHours(1);
    }

    /// <summary>
    /// Formats with the invariant culture, then removes colons, so an offset of +01:00 appears as
    /// +0100 in the name.
    /// </summary>
    public static string ToReportFileName(this DateTimeOffset dateTimeOffset)
    {
        return dateTimeOffset.ToString(CustomReportFileFormat, CultureInfo.InvariantCulture).Replace(":", "");
    }

    /// <summary>
    /// Succeeds only when the whole input matches the format exactly; any other file name returns
    /// false.
    /// </summary>
    public static bool TryParsePrefix(string input, out DateTimeOffset result)
    {
        return DateTimeOffset.TryParseExact(input, CustomReportFileFormat, CultureInfo.InvariantCulture,
            DateTimeStyles.None, out result);
    }


    /// <summary>
    /// Returns the full paths, not the bare names, of files whose name parses as a report name with
    /// a time strictly before endTimeReport. Names that do not parse are skipped, and an empty
    /// array gives an empty list.
    /// </summary>
    internal static List<string> GetFileNamesLower(DateTimeOffset endTimeReport, string[] fileNames)
    {
        var fileNamesBefore = new List<string>();
        foreach (var filePath in fileNames)
        {
            var fileName = Path.GetFileName(filePath);
            if (TryParsePrefix(fileName, out var dateTimeInFileName) && dateTimeInFileName < endTimeReport)
            {
                fileNamesBefore.Add(filePath);
            }
        }
        return fileNamesBefore;
    }

    /// <summary>
    /// Subtracts the interval length times the ring buffer size. Hour with 48 reaches back 48 hours
    /// before dateTime, and Day with 7 reaches back seven days.
    /// </summary>
    internal static DateTimeOffset CalculateMinTimeToKeep(ReportInterval interval, int sizeRingPuffer, DateTimeOffset dateTime)
    {
        var intervalTime = GetIntervalTime(interval);
        var timeSpanRingPufferTime = intervalTime * sizeRingPuffer;
        return dateTime - timeSpanRingPufferTime;
    }

    /// <summary>
    /// Returns nothing while no enabled window exists up to dateTime, or while dateTime is still
    /// before the minimum report time. Otherwise the search for a due range starts at that minimum.
    /// </summary>
    internal static Maybe<DateTimeOffsetRange> CalculateNextReportTime(HistoryConfigReportSettings settings, DateTimeOffset dateTime, DateTimeOffset lastExecutedDateTime)
    {
        var minReportTime = CalculateNextMinReportTime(settings, dateTime, lastExecutedDateTime);
        if (minReportTime.HasNoValue)
        {
            return Maybe.Nothing<DateTimeOffsetRange>();
        }
        if (dateTime < minReportTime.Value)
        {
            return Maybe.Nothing<DateTimeOffsetRange>();
        }

        return FindNextReportInterval(settings, minReportTime.Value, dateTime, lastExecutedDateTime);
    }

    private static Maybe<DateTimeOffsetRange> FindNextReportInterval(HistoryConfigReportSettings settings, DateTimeOffset minReportTime, DateTimeOffset currentDateTime, DateTimeOffset lastExecutedDateTime)
    {
        // Nothing is due when the search start or the last run is not before the current time.
        if (minReportTime >= currentDateTime)
        {
            return Maybe.Nothing<DateTimeOffsetRange>();
        }
        if (lastExecutedDateTime >= currentDateTime)
        {
            return Maybe.Nothing<DateTimeOffsetRange>();
        }


        // Searches from whichever is later, the minimum report time or the last run.
        var minTimeToSearchForReport = minReportTime;
        if (lastExecutedDateTime > minReportTime)
        {
            minTimeToSearchForReport = lastExecutedDateTime;
        }

        var dailyReportInterval = GetDailyReportInterval(settings, minTimeToSearchForReport);
        // Walks forward day by day from the search start. Each pass ends by moving to the next
        // midnight, and the loop returns nothing once that midnight is not before the current
        // time.
        while (true)
        {
            if (dailyReportInterval.HasNoValue)
            {
                // GetBeginOfNextDay moves to the start of the following calendar day.
                var nextDayBegin = GetBeginOfNextDay(minTimeToSearchForReport);
                if (nextDayBegin >= currentDateTime)
                {
                    return Maybe.Nothing<DateTimeOffsetRange>();
                }
                minTimeToSearchForReport = nextDayBegin;
                dailyReportInterval = GetDailyReportInterval(settings, minTimeToSearchForReport);
                continue;
            }

            // Ranges are tried in time order, so the earliest qualifying one wins. A range
            // qualifies when it ends after the last run and its end plus
            // WaitingTimeDataStorageInMinutes is already in the past. With the default 60, a range
            // ending at 07:00 is returned only after 08:00.
            foreach (var dailyInterval in GetRangesFromDay(dailyReportInterval.Value, settings.Interval))
            {
                if (dailyInterval.End > lastExecutedDateTime)
                {
                    if (dailyInterval.End.AddMinutes(settings.WaitingTimeDataStorageInMinutes) < currentDateTime)
                    {
                        return dailyInterval;
                    }
                }
            }
            var nextDayBegin2 = GetBeginOfNextDay(minTimeToSearchForReport);
            if (nextDayBegin2 >= currentDateTime)
            {
                return Maybe.Nothing<DateTimeOffsetRange>();
            }
            minTimeToSearchForReport = nextDayBegin2;
            dailyReportInterval = GetDailyReportInterval(settings, minTimeToSearchForReport);
        }
    }

    /// <summary>
    /// Cuts the daily window into consecutive pieces of one interval each, with the last piece cut
    /// short at the window end. Hour on 06:00–08:30 gives roughly 06–07, 07–08 and 08–08:30, each
    /// later piece starting just after the previous end. With Day, start plus 24 h always passes
    /// the window end, so the whole window is one piece.
    /// </summary>
    internal static List<DateTimeOffsetRange> GetRangesFromDay(DateTimeOffsetRange dailyReportInterval, ReportInterval interval)
    {
        var result = new List<DateTimeOffsetRange>();
        var intervalTime = GetIntervalTime(interval);
        var start = dailyReportInterval.Start;
        var end = start + intervalTime;
        var searching = true;
        while (searching)
        {
            if (end > dailyReportInterval.End)
            {
                result.Add(new DateTimeOffsetRange(start, dailyReportInterval.End));
                searching = false;
            }
            else
            {
                result.Add(new DateTimeOffsetRange(start, end));
                start = end.AddMilliseconds(0.1);
                end = start + intervalTime;
            }
        }

        return result;
    }

    /// <summary>
    /// Returns the latest of three times: the last run, dateTime minus the ring-buffer span, and
    /// the start of the next enabled daily window. If no window exists up to dateTime, it returns
    /// nothing. Example: last run Friday 22:30, dateTime Monday 08:01, Hour with 48 and a
    /// weekday-only window of 06:00–22:00 give the latest of Friday 22:30, Saturday 08:01 and
    /// Monday 06:00, which is Monday 06:00.
    /// </summary>
    internal static Maybe<DateTimeOffset> CalculateNextMinReportTime(HistoryConfigReportSettings settings, DateTimeOffset dateTime, DateTimeOffset lastExecutedDateTime)
    {
        var currentNextMinTimeToReport = lastExecutedDateTime;
        var minTimeToKeepReport = CalculateMinTimeToKeep(settings.Interval, settings.ReportRingPufferSize, dateTime);
        if (minTimeToKeepReport > currentNextMinTimeToReport)
        {
            currentNextMinTimeToReport = minTimeToKeepReport;
        }

        var dailyReportIntervalMaybe = GetNextDailyReportInterval(settings ,dateTime ,lastExecutedDateTime);
        if (dailyReportIntervalMaybe.HasNoValue)
        {
            return Maybe.Nothing<DateTimeOffset>();
        }

        var dailyReportInterval = dailyReportIntervalMaybe.Value;
        if (dailyReportInterval.Start > currentNextMinTimeToReport)
        {
            currentNextMinTimeToReport = dailyReportInterval.Start;
        }
        return currentNextMinTimeToReport;
    }

    /// <summary>
    /// Starts from the window on the last run's day and steps forward one day at a time, anchored
    /// at 23:59, while the anchor is before dateTime. It skips days with no window or whose window
    /// ended by the last run, and stops at the first window found. With weekdays only and a last
    /// run of Friday 22:30, this yields Monday's window. If dateTime is before 23:59 on the last
    /// run's day, the loop never runs and that day's window is returned as is.
    /// </summary>
    private static Maybe<DateTimeOffsetRange> GetNextDailyReportInterval(HistoryConfigReportSettings settings, DateTimeOffset dateTime, DateTimeOffset lastExecutedDateTime)
    {
        var dailyReportInterval = GetDailyReportInterval(settings, lastExecutedDateTime);
        var currentDateTime = ModifyDate(lastExecutedDateTime, 23, 59);
        while (currentDateTime < dateTime)
        {
            if (dailyReportInterval.HasNoValue || lastExecutedDateTime >= dailyReportInterval.Value.End)
            {
                currentDateTime = currentDateTime.AddDays(1);
                dailyReportInterval = GetDailyReportInterval(settings, currentDateTime);
            }

            if (dailyReportInterval.HasValue)
            {
                break;
            }
        }

        return dailyReportInterval;
    }

    /// <summary>
    /// Counts whole hours in the window plus one for leftover minutes, whatever settings.Interval
    /// is. For example, 06:00–08:30 gives 2 + 1 = 3, and a day without a window gives 0.
    /// </summary>
    internal static int GetCountReportsForDay(HistoryConfigReportSettings settings, DateTimeOffset specificDaytime)
    {
        var countReports = 0;
        var dailyReportIntervalMaybe = GetDailyReportInterval(settings, specificDaytime);
        if (dailyReportIntervalMaybe.HasNoValue)
        {
            return countReports;
        }
        var dailyReportInterval = dailyReportIntervalMaybe.Value;
        var min = dailyReportInterval.Start;
        
        var timeDiff = dailyReportInterval.End - min;
        countReports = timeDiff.Hours;
        if (timeDiff.Minutes > 0)
        {
            countReports += 1;
        }

        return countReports;
    }

    internal static int GetCountReportsForRange(HistoryConfigReportSettings settings, DateTimeOffset start, DateTimeOffset end)
    {
        var range = (end - start).Days;
        return 0;
    }

    /// <summary>
    /// Returns that day's from/to window only when its weekday is enabled and the window is valid.
    /// </summary>
    internal static Maybe<DateTimeOffsetRange> GetDailyReportInterval(HistoryConfigReportSettings settings, DateTimeOffset specificDaytime)
    {
        if (IsDayForReportCreation(settings, specificDaytime))
        {
            return CreateRange(specificDaytime, settings);
        }
        return Maybe.Nothing<DateTimeOffsetRange>();
    }

    /// <summary>
    /// Checks the Every flag that matches the weekday of specificDaytime in its own offset.
    /// </summary>
    internal static bool IsDayForReportCreation(HistoryConfigReportSettings settings, DateTimeOffset specificDaytime)
    {
        if (specificDaytime.DayOfWeek == DayOfWeek.Monday)
        {
            if (settings.EveryMonday)
            {
                return true;
            }

            return false;
        }

        if (specificDaytime.DayOfWeek == DayOfWeek.Tuesday)
        {
            if (settings.EveryTuesday)
            {
                return true;
            }

            return false;
        }

        if (specificDaytime.DayOfWeek == DayOfWeek.Wednesday)
        {
            if (settings.EveryWednesday)
            {
                return true;
            }

            return false;
        }

        if (specificDaytime.DayOfWeek == DayOfWeek.Thursday)
        {
            if (settings.EveryThursday)
            {
                return true;
            }

            return false;
        }

        if (specificDaytime.DayOfWeek == DayOfWeek.Friday)
        {
            if (settings.EveryFriday)
            {
                return true;
            }

            return false;
        }

        if (specificDaytime.DayOfWeek == DayOfWeek.Saturday)
        {
            if (settings.EverySaturday)
            {
                return true;
            }

            return false;
        }

        if (specificDaytime.DayOfWeek == DayOfWeek.Sunday)
        {
            if (settings.EverySunday)
            {
                return true;
            }

            return false;
        }
        return false;
    }

    /// <summary>
    /// Gives nothing unless From is strictly before To in hours and minutes, so equal times or a
    /// window crossing midnight yield no window. Both ends take the date and offset of now, with
    /// seconds set to zero. Hours or minutes outside the clock range make the DateTimeOffset
    /// constructor throw.
    /// </summary>
    private static Maybe<DateTimeOffsetRange> CreateRange(DateTimeOffset now, HistoryConfigReportSettings reportSettings)
    {
        if (reportSettings.FromHourEveryDay > reportSettings.ToHourEveryDay)
        {
            return Maybe.Nothing<DateTimeOffsetRange>();
        }
        if (reportSettings.FromHourEveryDay == reportSettings.ToHourEveryDay)
        {
            if (reportSettings.FromMinuteEveryDay >= reportSettings.ToMinuteEveryDay)
            {
                return Maybe.Nothing<DateTimeOffsetRange>();
            }
        }

        var dtFrom = ModifyDate(now, reportSettings.FromHourEveryDay, reportSettings.FromMinuteEveryDay);
        var dtTo = ModifyDate(now, reportSettings.ToHourEveryDay, reportSettings.ToMinuteEveryDay);
        return new DateTimeOffsetRange(dtFrom, dtTo);
    }

    /// <summary>
    /// Keeps year, month, day and offset and replaces the time of day, dropping seconds and
    /// fractions.
    /// </summary>
    private static DateTimeOffset ModifyDate(DateTimeOffset dt, short fromHour, short fromMinute)
    {
        return new DateTimeOffset(dt.Year, dt.Month, dt.Day, fromHour, fromMinute, 0, dt.Offset);
    }

    /// <summary>
    /// A report passes only with SequenceInfo set, more than one collected event, every second
    /// count within 0 to 999,999,999 and every percentage within 0 to 100, bounds included.
    /// </summary>
    internal static bool IsValid(this SequenceReport seqReport)
    {
        if (seqReport.SequenceInfo == null)
        {
            return false;
        }
        if (seqReport.CountCollectedEvents <= 1)
        {
            return false;
        }
        if (IsNotInRange(seqReport.SecondsTotalTime, 0, 999_999_999))
        {
            return false;
        }
        if (IsNotInRange(seqReport.SecondsManual, 0, 999_999_999))
        {
            return false;
        }
        if (IsNotInRange(seqReport.SecondsAutoSelected, 0, 999_999_999))
        {
            return false;
        }
        if (IsNotInRange(seqReport.SecondsAutoReleased, 0, 999_999_999))
        {
            return false;
        }
        if (IsNotInRange(seqReport.ManualPercent, 0, 100))
        {
            return false;
        }
        if (IsNotInRange(seqReport.AutomaticSelectedPercent, 0, 100))
        {
            return false;
        }
        if (IsNotInRange(seqReport.AutomaticReleasesPercent, 0, 100))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Both bounds are inclusive, so exactly min or max counts as in range.
    /// </summary>
    private static bool IsNotInRange(double secondsTotalTime, int min, int max)
    {
        if (secondsTotalTime < min || secondsTotalTime > max)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Runs the same count and range checks as IsValid, but not the SequenceInfo null check, adding
    /// one message per failed check. An empty list means all of these checks passed.
    /// </summary>
    internal static List<string> GetErrors(this SequenceReport seqReport)
    {
        var result = new List<string>();
        if (seqReport.CountCollectedEvents <= 1)
        {
            result.Add($"{nameof(seqReport.CountCollectedEvents)} is {seqReport.CountCollectedEvents}, but must be greater than 1.");
        }
        if (IsNotInRange(seqReport.SecondsTotalTime, 0, 999_999_999))
        {
            result.Add($"{nameof(seqReport.SecondsTotalTime)} is {seqReport.SecondsTotalTime}, but must be in range [0, 999_999_999].");
        }
        if (IsNotInRange(seqReport.SecondsManual, 0, 999_999_999))
        {
            result.Add($"{nameof(seqReport.SecondsManual)} is {seqReport.SecondsManual}, but must be in range [0, 999_999_999].");
        }
        if (IsNotInRange(seqReport.SecondsAutoSelected, 0, 999_999_999))
        {
            result.Add($"{nameof(seqReport.SecondsAutoSelected)} is {seqReport.SecondsAutoSelected}, but must be in range [0, 999_999_999].");
        }
        if (IsNotInRange(seqReport.SecondsAutoReleased, 0, 999_999_999))
        {
            result.Add($"{nameof(seqReport.SecondsAutoReleased)} is {seqReport.SecondsAutoReleased}, but must be in range [0, 999_999_999].");
        }
        if (IsNotInRange(seqReport.ManualPercent, 0, 100))
        {
            result.Add($"{nameof(seqReport.ManualPercent)} is {seqReport.ManualPercent}, but must be in range [0, 100].");
        }
        if (IsNotInRange(seqReport.AutomaticSelectedPercent, 0, 100))
        {
            result.Add($"{nameof(seqReport.AutomaticSelectedPercent)} is {seqReport.AutomaticSelectedPercent}, but must be in range [0, 100].");
        }
        if (IsNotInRange(seqReport.AutomaticReleasesPercent, 0, 100))
        {
            result.Add($"{nameof(seqReport.AutomaticReleasesPercent)} is {seqReport.AutomaticReleasesPercent}, but must be in range [0, 100].");
        }
        return result;
    }

    /// <summary>
    /// Midnight of the same calendar date, keeping the original offset.
    /// </summary>
    public static DateTimeOffset GetBeginOfDay(DateTimeOffset source)
    {
        return new DateTimeOffset(source.Date, source.Offset);
    }

    /// <summary>
    /// Takes that same midnight and adds one day.
    /// </summary>
    public static DateTimeOffset GetBeginOfNextDay(DateTimeOffset source)
    {
        return new DateTimeOffset(source.Date, source.Offset).AddDays(1);
    }
}
