using Amarok.Events;
using Calsavex.Shared.Storage;
using Calsavex.Shared.Storage.FileStorage;
using Id = Calsavex.Shared.Id;

namespace GarreZa.ApplicationData.Storage;

/// <summary>
/// File-based repository for <see cref="ApplicationDataDto"/>
/// </summary>
internal class ApplicationDataRepository : FileRepositorySimpleBase<ApplicationDataEntity, ApplicationDataDto>
{
    /// <summary>
    /// Event raised when an item is deleted
    /// </summary>
    public override Event<Id.IGuidBasedId> ItemDeleted => _eventSourceItemDeleted.Event;

    /// <summary>
    /// Event raised when an item is added
    /// </summary>
    public override Event<ApplicationDataDto> ItemAdded => _eventSourceItemAdded.Event;

    /// <summary>
    /// Event raised when an item is updated
    /// </summary>
    public override Event<ApplicationDataDto> ItemUpdated => _eventSourceItemUpdated.Event;

    /// <summary>
    /// Supported item storage type
    /// </summary>
    public override ItemStorageTypeId SupportedItemStorageType => WellKnownItemStorageTypes.File;

    /// <summary>
    /// Supported item storage subtype
    /// </summary>
    public override ItemStorageSubTypeId SupportedItemStorageSubType => ApplicationDataDefaults.ApplicationDataStorageType;

    /// <summary>
    /// Each event source belongs to this repository. The public events hand out only the
    /// subscription side, and only the RaiseEvent methods below can invoke them.
    /// </summary>
    private readonly EventSource<Id.IGuidBasedId> _eventSourceItemDeleted = new EventSource<Id.IGuidBasedId>();
    private readonly EventSource<ApplicationDataDto> _eventSourceItemAdded = new EventSource<ApplicationDataDto>();
    private readonly EventSource<ApplicationDataDto> _eventSourceItemUpdated = new EventSource<ApplicationDataDto>();

    /// <inheritdoc cref="FileRepositoryBase{TEntity,TDto}.FolderPathRoot"/>
    public override string FolderPathRoot { get; } = GlobalConstants.AppDataFolderPath;

    /// <inheritdoc cref="FileRepositoryBase{TEntity,TDto}.FolderSubPathRelative"/>
    public override string FolderSubPathRelative { get; } = string.Empty;

    /// <inheritdoc cref="FileRepositoryBase{TEntity,TDto}.FileExtension"/>
    public override string FileExtension { get; } = "appdata";

    /// <summary>
    /// Constructing the repository touches the disk, because it may create the data folder.
    /// </summary>
    public ApplicationDataRepository()
    {
         
        // Ensure folder exists
        var folderPath = System.IO.Path.Combine(FolderPathRoot, FolderSubPathRelative);
        // FolderSubPathRelative is empty, so Path.Combine gives back FolderPathRoot unchanged.
        // CreateDirectory also creates any missing parent folders.
        if (!System.IO.Directory.Exists(folderPath))
            System.IO.Directory.CreateDirectory(folderPath);
        

        // Initialize runs only after the folder is ensured, so it always works against a folder
        // that exists. The path properties are set by their initializers before this constructor
        // body runs, so they already hold their values here.
        Initialize();
    }


    /// <inheritdoc cref="FileRepositoryBase{TEntity,TDto}.RaiseEventItemAdded"/>
    public override void RaiseEventItemAdded(ApplicationDataDto dto) => _eventSourceItemAdded.Invoke(dto);

    /// <inheritdoc cref="FileRepositoryBase{TEntity,TDto}.RaiseEventItemDeleted"/>
    public override void RaiseEventItemDeleted(Id.IGuidBasedId id) => _eventSourceItemDeleted.Invoke(id);

    /// <inheritdoc cref="FileRepositoryBase{TEntity,TDto}.RaiseEventItemUpdated"/>
    public override void RaiseEventItemUpdated(ApplicationDataDto dto) => _eventSourceItemUpdated.Invoke(dto);

    /// <inheritdoc cref="FileRepositoryBase{TEntity,TDto}.Map(TDto)"/>
    protected override ApplicationDataEntity Map(ApplicationDataDto dto) => ApplicationDataMapper.Map(dto);

    /// <inheritdoc cref="FileRepositoryBase{TEntity,TDto}.Map(TEntity)"/>
    protected override ApplicationDataDto Map(ApplicationDataEntity entity) => ApplicationDataMapper.Map(entity);
}
