/*
 * Checks the file repository bases and the folder watcher using small note types nested in this
 * class. NoteRepository uses the simple base: it sets its root folder and calls Initialize in its
 * constructor, and it names each file from the id and the note extension. The first test checks
 * that naming together with the added and deleted events. WatchedNoteRepository uses the other
 * base, which is given a watcher through Initialize and writes to the path passed to Add. The
 * remaining tests cover loading a missing file and the watcher's reports of new files.
 */
using Amarok.Events;
using Calsavex.Shared.Dto;
using Calsavex.Shared.FileSystem;
using Calsavex.Shared.Id;
using Calsavex.Shared.Storage;
using Calsavex.Shared.Storage.FileStorage;
using Newtonsoft.Json;

namespace Foundation.Tests;

public class FileRepositoryTests
{
    [Fact]
    public async Task StoresReadsBackAndRaisesEvents()
    {
        // A new GUID gives each run its own folder; the folder is not created here.
        var folder = Path.Combine(Path.GetTempPath(), "garreza-tests", Guid.NewGuid().ToString("N"));
        using var repository = new NoteRepository(folder);
        var added = new List<NoteDto>();
        var deleted = new List<IGuidBasedId>();
        // The subscriptions are disposed at the end of the test along with the repository.
        using var s1 = repository.ItemAdded.Subscribe(added.Add);
        using var s2 = repository.ItemDeleted.Subscribe(deleted.Add);

        var note = new NoteDto(new NoteId(Guid.NewGuid()), "first");
        // An empty path is passed, and the file is expected under the root folder, named by the
        // id's GUID and the extension.
        await repository.Add(note, string.Empty);
        Assert.True(File.Exists(Path.Combine(folder, $"{note.Id.Guid}.note")));
        Assert.True(await repository.Exists(note.Id));
        Assert.Equal("first", (await repository.Get(note.Id)).Name);
        Assert.Single(await repository.GetAll());

        await repository.Delete(note.Id);
        Assert.False(await repository.Exists(note.Id));
        // NoteDto is a record, so the added event's value compares by content; deletion reports
        // only the id, and each event fired exactly once.
        Assert.Equal(note, Assert.Single(added));
        Assert.Equal(note.Id, Assert.Single(deleted));
    }

    [Fact]
    public async Task AddedItemCanBeUpdatedAndDeleted()
    {
        var path = Path.Combine(Directory.CreateTempSubdirectory("garreza-tests").FullName, "first.note");
        using var repository = new WatchedNoteRepository();
        // The repository is given its watcher before any item is added.
        repository.Initialize(new NoteWatcher());
        var note = new NoteDto(new NoteId(Guid.NewGuid()), "first");

        // In this base the full file path is passed to Add.
        await repository.Add(note, path);
        await repository.Update(note with { Name = "second" });
        Assert.Equal("second", (await repository.Get(note.Id)).Name);

        // Delete takes the DTO here and must remove the file written by Add.
        await repository.Delete(note);
        Assert.False(File.Exists(path));
    }

    [Fact]
    public void MissingFileIsReportedAsStorageException()
    {
        IJsonFileStorageHandler handler = new JsonFileStorageHandler();
        // Assert.Throws demands exactly StorageException, not a derived type or the file system's
        // own exception.
        Assert.Throws<StorageException>(() => handler.Load<NoteEntity>(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".none")));
    }

    [Fact]
    public void FolderWatcherReportsANewFileButNotTheFolderCreatedBeforeIt()
    {
        var root = Directory.CreateTempSubdirectory("garreza-tests");
        var watcher = new TreeWatcher(root);
        var paths = new List<string>();
        // Events arrive on other threads, so every access to the list is locked.
        using var subscription = watcher.FileChangedEvent.Subscribe(information => { lock (paths) paths.Add(information.FullPath); });

        // The subfolder is created before the file; the file must be reported but the folder must
        // not.
        var folder = Directory.CreateDirectory(Path.Combine(root.FullName, "Sub")).FullName;
        var file = Path.Combine(root.FullName, "first.note");
        File.WriteAllText(file, "first");

        // SpinUntil polls for up to ten seconds until the file's path shows up.
        Assert.True(SpinWait.SpinUntil(() => { lock (paths) return paths.Contains(file); }, TimeSpan.FromSeconds(10)));
        lock (paths) Assert.DoesNotContain(folder, paths);
    }

    private readonly record struct NoteId(Guid Guid) : IGuidBasedId;

    private sealed record NoteDto(NoteId Id, string Name) : IStorageDto
    {
        /// <summary>
        /// The explicit member exposes the typed NoteId through the IGuidBasedId the storage
        /// interfaces expect.
        /// </summary>
        IGuidBasedId IDto.Id => Id;
    }

    private sealed class NoteEntity : IStorageEntity
    {
        public Guid Id { get; set; }
        public string Name { get; set; } = string.Empty;
        /// <summary>
        /// JsonIgnore keeps this derived id out of the stored JSON; it is rebuilt from Id each time
        /// it is read.
        /// </summary>
        [JsonIgnore] public IGuidBasedId InternalStorageId => new NoteId(Id);
        public string Version { get; set; } = "1";
        public string LastUpdateTimeStampAsString { get; set; } = string.Empty;
    }

    /// <summary>
    /// Passes each file change the base detects on as an event the test can subscribe to.
    /// </summary>
    private sealed class TreeWatcher(DirectoryInfo root) : FolderStructureWatcher(root)
    {
        private readonly EventSource<FileChangedInformation> _changed = new();
        public override Event<FileChangedInformation> FileChangedEvent => _changed.Event;
        protected override void RaiseFileChangedEvent(FileChangedInformation information) => _changed.Invoke(information);
    }

    /// <summary>
    /// A watcher that starts with no items and raises a change only when SetChanged is called.
    /// </summary>
    private sealed class NoteWatcher : IReposityStorageWatcher
    {
        private readonly EventSource<StorageChangedInformation> _changed = new();
        public Event<StorageChangedInformation> StorageChanged => _changed.Event;
        public Dictionary<ItemStorageId, IItemStorageInformation> StorageItems { get; } = new();
        public void SetChanged(StorageChangedInformation information) => _changed.Invoke(information);
    }

    /// <summary>
    /// Get and GetAll read from StorageItems, the items the base holds; GetAll ignores its id and
    /// returns every item.
    /// </summary>
    private sealed class WatchedNoteRepository : FileRepositoryBase<NoteEntity, NoteDto>
    {
        /// <summary>
        /// The two Map methods copy the id's GUID and the name field by field between entity and
        /// DTO.
        /// </summary>
        public override NoteEntity Map(NoteDto dto) => new() { Id = dto.Id.Guid, Name = dto.Name };
        public override NoteDto Map(NoteEntity entity) => new(new NoteId(entity.Id), entity.Name);
        public override ItemStorageTypeId SupportedItemStorageType => WellKnownItemStorageTypes.File;
        public override ItemStorageSubTypeId SupportedItemStorageSubType => new(Guid.Empty);
        public override Task Add(NoteDto dto, string filePath) => AddItem(dto, filePath);
        public override Task Update(NoteDto dto) => UpdateItem(dto);
        public override Task Delete(NoteDto dto) => DeleteItem(dto);
        public override Task<NoteDto> Get(IGuidBasedId id) => Task.FromResult(StorageItems[id].Dto);
        public override Task<IReadOnlyCollection<NoteDto>> GetAll(IGuidBasedId id) =>
            Task.FromResult<IReadOnlyCollection<NoteDto>>(StorageItems.Values.Select(item => item.Dto).ToList());
    }

    private sealed class NoteRepository : FileRepositorySimpleBase<NoteEntity, NoteDto>
    {
        /// <summary>
        /// Each event has its own EventSource, and the base fires the events through the Raise
        /// overrides below.
        /// </summary>
        private readonly EventSource<IGuidBasedId> _deleted = new();
        private readonly EventSource<NoteDto> _added = new();
        private readonly EventSource<NoteDto> _updated = new();

        public NoteRepository(string folder)
        {
            // FolderPathRoot is assigned before Initialize, so Initialize already sees the folder.
            FolderPathRoot = folder;
            Initialize();
        }

        public override Event<IGuidBasedId> ItemDeleted => _deleted.Event;
        public override Event<NoteDto> ItemAdded => _added.Event;
        public override Event<NoteDto> ItemUpdated => _updated.Event;
        public override void RaiseEventItemDeleted(IGuidBasedId id) => _deleted.Invoke(id);
        public override void RaiseEventItemAdded(NoteDto dto) => _added.Invoke(dto);
        public override void RaiseEventItemUpdated(NoteDto dto) => _updated.Invoke(dto);
        public override string FolderPathRoot { get; }
        public override string FolderSubPathRelative => string.Empty;
        public override string FileExtension => "note";
        public override ItemStorageTypeId SupportedItemStorageType => WellKnownItemStorageTypes.File;
        public override ItemStorageSubTypeId SupportedItemStorageSubType => new(Guid.Empty);
        protected override NoteEntity Map(NoteDto dto) => new() { Id = dto.Id.Guid, Name = dto.Name };
        protected override NoteDto Map(NoteEntity entity) => new(new NoteId(entity.Id), entity.Name);
    }
}
