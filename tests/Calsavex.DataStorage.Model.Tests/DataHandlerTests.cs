/*
 * Stores and reads RecordedEvent records through handlers from DataHandlerFactory, using SQLite
 * and JSON-file storage in a temporary folder per test. Records go into storage items by the
 * period of their CreatedAt, month or year. The tests cover range reads that span periods, id
 * lookups, cleanup that keeps only a window of periods, and deletes and cleanups that must not
 * touch a second entity stored under the same storage name.
 */
using Calsavex.DataStorage.Model.Common;
using Calsavex.DataStorage.Model.Sql;

namespace Calsavex.DataStorage.Model.Tests;

/// <summary>
/// Members start at 1, so an event created without a Type holds 0, which names no member.
/// </summary>
public enum RecordedEventType
{
    Started = 1,
    Finished = 2,
}

/// <summary>Shaped like 017's SequenceEventEntity: an enum, a Guid and shorts.</summary>
public class RecordedEvent : EntityBase
{
    public RecordedEventType Type { get; set; }
    public Guid Source { get; set; }
    public short Info1 { get; set; }
}

/// <summary>A second entity whose name begins with RecordedEvent's.</summary>
public class RecordedEventNote : EntityBase
{
    public string? Text { get; set; }
}

/// <summary>
/// Stores and reads records through IDataHandler as 017 does: a list insert (DataFileWorker) and a
/// read by CreatedAt range (ReportHandler).
/// </summary>
public sealed class DataHandlerTests : IDisposable
{
    /// <summary>
    /// xUnit constructs the class per test, so each test gets its own temporary subfolder, and
    /// Dispose deletes it recursively.
    /// </summary>
    private readonly string _folder = Directory.CreateTempSubdirectory("datastorage").FullName;

    public void Dispose() => Directory.Delete(_folder, true);

    /// <summary>
    /// ringPufferSize sets how many past periods cleanup keeps besides the current one. With Month
    /// and 2, records from two months back stay and those from three months back go.
    /// </summary>
    private IDataHandler<RecordedEvent> CreateHandler(StorageType type, StorageInterval interval, int ringPufferSize = 10) =>
        DataHandlerFactory.Create<RecordedEvent>(DataStoringInfoBuilder<RecordedEvent>.New()
            .SetStorageType(type)
            .SetStorageInterval(interval)
            .SetRingPufferSize(ringPufferSize)
            .SetStorageFolderPath(_folder)
            .Build());

    [Theory]
    [InlineData(StorageType.SqLite)]
    [InlineData(StorageType.FileJson)]
    public async Task StoresRecordsAndReadsThemBackByRange(StorageType type)
    {
        var now = DateTimeOffset.UtcNow;
        var source = Guid.NewGuid();
        using var handler = CreateHandler(type, StorageInterval.Month);
        await handler.InitializeStoreAsync();

        // The third record is 14 months old, so it lands in a different monthly item from the
        // other two.
        await handler.InsertAsync(
        [
            new RecordedEvent { CreatedAt = now.AddMinutes(-2), Type = RecordedEventType.Started, Source = source, Info1 = 3 },
            new RecordedEvent { CreatedAt = now.AddMinutes(-1), Type = RecordedEventType.Finished, Source = source, Info1 = -4 },
            new RecordedEvent { CreatedAt = now.AddMonths(-14), Type = RecordedEventType.Started, Source = source },
        ]);

        // A window of one hour either side of now finds only the two recent records, returned in
        // CreatedAt order.
        var events = await handler.GetByCreatedAtRangeAsync(now.AddHours(-1), now.AddHours(1));

        Assert.Equal([RecordedEventType.Started, RecordedEventType.Finished], events.Select(e => e.Type));
        Assert.All(events, e => Assert.Equal(source, e.Source));
        Assert.Equal(-4, events[1].Info1);
        // DateTimeOffset equality compares the instant, so this checks that CreatedAt survives
        // storage without drift.
        Assert.Equal(now.AddMinutes(-1), events[1].CreatedAt);
        Assert.Equal(events[0].Id, (await handler.GetByIdAsync(events[0].Id)).Id);
        // A range from 15 to 13 months back reaches the old record's item and finds only that
        // record.
        Assert.Single(await handler.GetByCreatedAtRangeAsync(now.AddMonths(-15), now.AddMonths(-13)));
    }

    [Fact]
    public async Task CleanupDropsThePeriodPastTheWindow()
    {
        using var handler = CreateHandler(StorageType.SqLite, StorageInterval.Year, ringPufferSize: 1);
        // Inserting a single record returns an id, which GetByIdAsync takes later.
        var old = await handler.InsertAsync(new RecordedEvent { CreatedAt = DateTimeOffset.Now.AddYears(-3) });
        var recent = await handler.InsertAsync(new RecordedEvent { CreatedAt = DateTimeOffset.Now.AddYears(-1) });

        // With Year and a ringPufferSize of 1, last year is inside the window and three years ago
        // is outside.
        await handler.CleanupPufferAsync();

        // A removed record reads back as null rather than throwing.
        Assert.Null(await handler.GetByIdAsync(old));
        Assert.NotNull(await handler.GetByIdAsync(recent));
    }

    [Fact]
    public async Task CleanupKeepsTheMonthAtTheStartOfTheWindow()
    {
        var now = DateTimeOffset.Now;
        using var handler = CreateHandler(StorageType.FileJson, StorageInterval.Month, ringPufferSize: 2);
        await handler.InsertAsync(
        [
            new RecordedEvent { CreatedAt = now },
            new RecordedEvent { CreatedAt = now.AddMonths(-2) },
            new RecordedEvent { CreatedAt = now.AddMonths(-3) },
        ]);

        await handler.CleanupPufferAsync();

        var kept = await handler.GetByCreatedAtRangeAsync(now.AddMonths(-4), now.AddSeconds(1));
        // Three months back is dropped and two months back is kept, and the remaining records come
        // back in ascending CreatedAt order.
        Assert.Equal([now.AddMonths(-2), now], kept.Select(e => e.CreatedAt));
    }

    [Theory]
    [InlineData(StorageType.SqLite)]
    [InlineData(StorageType.FileJson)]
    public async Task DeleteAllAndCleanupLeaveAnotherEntityOfTheSameStorage(StorageType type)
    {
        // Both handlers use the storage name "Shared" in the same folder. RecordedEventNote's name
        // begins with RecordedEvent's, so a prefix match on item names would also catch the notes.
        using var events = DataHandlerFactory.Create<RecordedEvent>(DataStoringInfoBuilder<RecordedEvent>.New()
            .SetStorageType(type).SetStorageName("Shared").SetStorageFolderPath(_folder).Build());
        using var notes = DataHandlerFactory.Create<RecordedEventNote>(DataStoringInfoBuilder<RecordedEventNote>.New()
            .SetStorageType(type).SetStorageName("Shared").SetStorageFolderPath(_folder).Build());
        var note = await notes.InsertAsync(new RecordedEventNote { Text = "kept" });
        await events.InsertAsync(new RecordedEvent());

        await events.DeleteAllAsync();
        await events.CleanupPufferAsync();

        // The note must survive both DeleteAllAsync and CleanupPufferAsync on the events handler.
        Assert.Equal("kept", (await notes.GetByIdAsync(note))?.Text);
    }

    [Fact]
    public void BuildRejectsStorageTypeNone()
    {
        // Build rejects StorageType.None with ArgumentException.
        Assert.Throws<ArgumentException>(() => DataStoringInfoBuilder<RecordedEvent>.New().SetStorageType(StorageType.None).Build());
    }
}
