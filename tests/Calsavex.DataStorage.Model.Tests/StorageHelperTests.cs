/*
 * Checks how StorageHelper names storage items: the entity name, then the year, plus a two-digit
 * month for monthly intervals. File storage adds ".json", and with no interval only the entity
 * name is used. It also checks how a date range expands into every period name between its ends.
 */
using Calsavex.DataStorage.Model.Common;

namespace Calsavex.DataStorage.Model.Tests;

/// <summary>
/// The period names that pick a record's table or file, and the ranges of them that reads and
/// retention rest on.
/// </summary>
public class StorageHelperTests
{
    private static IDataStoringInfo Info(StorageType type, StorageInterval interval) =>
        DataStoringInfoBuilder<RecordedEvent>.New().SetStorageType(type).SetStorageInterval(interval)
            .SetStorageFolderPath(Path.GetTempPath()).Build();

    [Fact]
    public void PeriodNamesCarryYearAndPaddedMonth()
    {
        var march = new DateTimeOffset(2024, 3, 15, 0, 0, 0, TimeSpan.Zero);

        // March is padded to "_03". With StorageInterval.None the name does not depend on the date
        // at all.
        Assert.Equal("RecordedEvent_2024_03", StorageHelper.GetStorageItemName(Info(StorageType.SqLite, StorageInterval.Month), march));
        Assert.Equal("RecordedEvent_2024.json", StorageHelper.GetStorageItemName(Info(StorageType.FileJson, StorageInterval.Year), march));
        Assert.Equal("RecordedEvent", StorageHelper.GetStorageItemName(Info(StorageType.SqLite, StorageInterval.None), march));
    }

    [Fact]
    public void MonthRangeCrossesTheYearWithBothEndsIncluded()
    {
        var names = StorageHelper.GetStorageNamesFromRange(Info(StorageType.SqLite, StorageInterval.Month),
            new DateTimeOffset(2023, 11, 30, 0, 0, 0, TimeSpan.Zero), new DateTimeOffset(2024, 2, 1, 0, 0, 0, TimeSpan.Zero));

        // 30 Nov 2023 to 1 Feb 2024 gives four months across the year change, and both end months
        // are included.
        Assert.Equal(["RecordedEvent_2023_11", "RecordedEvent_2023_12", "RecordedEvent_2024_01", "RecordedEvent_2024_02"], names);
    }

    [Fact]
    public void RangeWithFromNotBeforeToThrows()
    {
        var at = DateTimeOffset.Now;

        // ToList enumerates the names, so the check runs even if the names are produced lazily.
        // Equal from and to values count as invalid.
        Assert.Throws<ArgumentException>(() => StorageHelper.GetStorageNamesFromRange(Info(StorageType.SqLite, StorageInterval.Year), at, at).ToList());
    }
}
