using System.Collections.Immutable;
using Amarok.Events;
using Calsavex.Aspects.Metalama.Synchronize;
using Calsavex.Logging;
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;

namespace Calsavex.Shared.Storage.FileStorage
{
    /// <summary>
    /// Base class for storing items into json files (<see cref="WellKnownItemStorageTypes.File"/>) with <see cref="IJsonFileStorageHandler"/>.
    /// </summary>
    /// <typeparam name="TStorageEntity">The entity to store</typeparam>
    /// <typeparam name="TDto">The dto type connected to the entity</typeparam>
    [Synchronize]
    public abstract class FileRepositoryBase< TStorageEntity, TDto >: IDisposable, IRepository< TDto >
        where TStorageEntity : IStorageEntity
        where TDto : IStorageDto
    {
        #region Events

        private readonly EventSource<IGuidBasedId> _eventSourceItemDeleted = new();
        private readonly EventSource<TDto> _eventSourceItemAdded = new();
        private readonly EventSource<TDto> _eventSourceItemUpdated = new();

        #endregion

        #region private members

        /// <summary>
        /// Created directly rather than resolved through the registration, so every repository owns
        /// its own handler instance; file access is still serialized globally by
        /// JsonStorageHandler.
        /// </summary>
        private readonly IJsonFileStorageHandler _storageHandler = new JsonFileStorageHandler();
        private DateTimeOffset _lastStorageManipulation = DateTimeOffset.MinValue;
        protected ItemStorageId UnKnownId = default;
        private ILog _log = Log.Create< SynchronizeAttribute>();

        #endregion

        /// <inheritdoc />
        public void Initialize(IReposityStorageWatcher storageWatcher)
        {
            StorageWatcher = storageWatcher;
            FilePaths = GetFilePaths( storageWatcher.StorageItems.Values.ToList() );
            StorageItems = LoadItems( FilePaths);
            _eventSubscription = storageWatcher.StorageChanged.Subscribe( OnStorageChanged );
        }

        /// <summary>
        /// Handles notifications from the file-watcher service <see cref="IReposityStorageWatcher"/>
        /// </summary>
        /// <param name="storageChangedInformation">Information about why and from where the file-watcher signalized a storage-change-event.</param>
        protected void OnStorageChanged( StorageChangedInformation storageChangedInformation )
        {
            // Only changes made outside the application are handled here; changes made by this
            // repository are applied directly through HandleItemChange, so reacting to the
            // watcher's echo of them is not needed.
            if ( storageChangedInformation.ChangedSource.Equals( ItemStorageChangedSource.ApplicationExtern ) )
            {
                var storageId = storageChangedInformation.Item.Id;

                // A delete and a reload are independent checks, so an event type outside these
                // four is ignored.
                if ( storageChangedInformation.ChangedEvent.Equals( StorageChangedEventType.ItemDeleted ) )
                {
                    RemoveItem( storageId );
                }

                if ( storageChangedInformation.ChangedEvent.Equals( StorageChangedEventType.ItemAdded ) ||
                     storageChangedInformation.ChangedEvent.Equals( StorageChangedEventType.ItemMoved ) ||
                     storageChangedInformation.ChangedEvent.Equals( StorageChangedEventType.ItemUpdated ) )
                {
                    ReloadItem( storageChangedInformation );
                }
            }
        }

        /// <summary>
        /// Removes an item from the file storage.
        /// </summary>
        /// <param name="storageId">The identifier of the item which should be removed.</param>
        private void RemoveItem( ItemStorageId storageId )
        {
            // Throws ArgumentException when no loaded item has this storage id, for example when
            // the file was never loaded by this repository.
            var id = FindDtoId( storageId );

            HandleRemoveItemInStorage( id );
        }

        /// <summary>
        /// Handles the remove of an item from file storage.
        /// </summary>
        /// <param name="id">Identifier of the item to remove</param>
        private void HandleRemoveItemInStorage( IGuidBasedId id )
        {
            // The deleted event carries only the id, because the dto no longer exists in memory.
            StorageItems.Remove( id );
            RaiseEventItemDeleted(id);
        }

        /// <summary>
        /// Returns the id of an dto for an given storage identifier.
        /// </summary>
        /// <param name="itemStorageId">Identifier of a file on the storage</param>
        /// <returns>The id if the dto</returns>
        /// <exception cref="ArgumentException">
        /// Throws an exception if the dto could not be found with the specific id.
        /// </exception>
        private IGuidBasedId FindDtoId( ItemStorageId itemStorageId )
        {
            // Linear search over all items, since StorageItems is keyed by dto id, not by storage
            // id.
            foreach ( var entry in StorageItems )
            {
                var value = entry.Value;
                if ( value.Id.Equals( itemStorageId ) )
                {
                    return entry.Key;
                }
            }

            throw new ArgumentException( "Item to delete does not exists." );
        }

        /// <summary>
        /// Reload an item
        /// </summary>
        /// <param name="storageChangedInformation">Informations about the file</param>
        private void ReloadItem( StorageChangedInformation storageChangedInformation )
        {
            // The file is re-read even for changes made by this application, so memory always
            // reflects what was actually written to disk.
            var dto = LoadItem( storageChangedInformation.Item.Destination );

            UpdateItemInStorage( dto, storageChangedInformation );

            // A moved item is reloaded and stored under its new storage id but raises neither an
            // added nor an updated event.
            if ( storageChangedInformation.ChangedEvent.Equals( StorageChangedEventType.ItemAdded ) )
            {
                RaiseEventItemAdded( dto );
            }

            if ( storageChangedInformation.ChangedEvent.Equals( StorageChangedEventType.ItemUpdated ) )
            {
                RaiseEventItemUpdated( dto );
            }
        }

        /// <summary>
        /// Updates the storage information with new informations
        /// </summary>
        /// <param name="dto">Dto (already updated if necessary)</param>
        /// <param name="storageChangedInformation">Informations about the file</param>
        private void UpdateItemInStorage(TDto dto, StorageChangedInformation storageChangedInformation)
        {
            // The indexer both inserts and overwrites, so adding and updating share this path. If
            // the file's dto id changed, the entry under the old id stays in place.
            StorageItems[ dto.Id ] = ( dto, storageChangedInformation.Item.Id );
            FilePaths[ storageChangedInformation.Item.Id ] = storageChangedInformation.Item.Destination;
        }

        /// <summary>
        /// Returns the filepath properties of the storage item information list.
        /// </summary>
        /// <param name="storageInfoItems"></param>
        /// <returns></returns>
        private Dictionary< ItemStorageId, string > GetFilePaths( List< IItemStorageInformation > storageInfoItems )
        {
            var filePaths = new Dictionary< ItemStorageId, string >();
            foreach ( var item in storageInfoItems )
            {
                // Non-file storage items are skipped, so they never appear in FilePaths or
                // StorageItems.
                if ( item.StorageTypeId.Equals( WellKnownItemStorageTypes.File ) )
                {
                    filePaths.Add( item.Id, item.Destination );
                }
            }

            return filePaths;
        }

        /// <summary>
        /// Returns a dictionary of dtos read from filepaths.
        /// </summary>
        /// <param name="filePaths"></param>
        /// <returns></returns>
        private Dictionary<IGuidBasedId, (TDto, ItemStorageId)> LoadItems( Dictionary< ItemStorageId, string>  filePaths)
        {
            var itemList = new Dictionary< IGuidBasedId, (TDto Dto, ItemStorageId ) >();

            foreach ( var filePath in filePaths )
            {
                var dto = LoadItem(filePath.Value);
                // Add throws on a duplicate dto id, so two files holding the same id stop
                // initialization.
                itemList.Add(dto.Id, (dto, filePath.Key));
            }

            return itemList;
        }

        protected Dictionary< IGuidBasedId, (TDto Dto, ItemStorageId Id) > StorageItems { get; private set; } = new();
        public Dictionary< ItemStorageId, string> FilePaths { get; private set; } = new();
        public Event< IGuidBasedId > ItemDeleted => _eventSourceItemDeleted.Event;

        public Event< TDto > ItemAdded => _eventSourceItemAdded.Event;

        public Event< TDto > ItemUpdated => _eventSourceItemUpdated.Event;

        #region Events

        /// <summary>
        /// The lock is released before invoking handlers, so a handler may call back into the
        /// repository without deadlocking.
        /// </summary>
        [ExitLockSynchronization]
        public void RaiseEventItemDeleted( IGuidBasedId id )
        {
            _eventSourceItemDeleted.Invoke(id);
        }

        [ExitLockSynchronization]
        public void RaiseEventItemAdded( TDto dto )
        {
            _eventSourceItemAdded.Invoke(dto);
        }

        [ExitLockSynchronization]
        public void RaiseEventItemUpdated( TDto dto )
        {
            _eventSourceItemUpdated.Invoke(dto);
        }

        #endregion

        #region Map notations

        /// <summary>
        /// A mapper to map the dto to the entity.
        /// </summary>
        /// <param name="dto">Dto to map from</param>
        /// <returns>Entity</returns>
        public abstract TStorageEntity Map(TDto dto);

        /// <summary>
        /// A mapper to map the entity to the dto.
        /// </summary>
        /// <param name="entity">Entity to map from</param>
        /// <returns>Dto</returns>
        public abstract TDto Map(TStorageEntity entity);

        #endregion

        #region Supported storage informations

        /// <inheritdoc />
        public abstract ItemStorageTypeId SupportedItemStorageType { get; }

        /// <inheritdoc />
        public abstract ItemStorageSubTypeId SupportedItemStorageSubType { get; }

        #endregion

        #region Repository methods

        public abstract Task Update(TDto dto );

        public abstract Task Add(TDto dto, string filePath );
        
        public abstract Task Delete(TDto dto);

        public abstract Task< TDto > Get( IGuidBasedId id );

        public abstract Task< IReadOnlyCollection< TDto > > GetAll( IGuidBasedId id );

        /// <summary>
        /// The repository interface addresses items by id; these hand on to the members above.
        /// </summary>
        Task< bool > IRepository< TDto >.Exists( IGuidBasedId id ) => Task.FromResult( StorageItems.ContainsKey( id ) );

        Task IRepository< TDto >.Delete( IGuidBasedId id ) => Delete( StorageItems[ id ].Dto );

        Task< IReadOnlyCollection< TDto > > IRepository< TDto >.GetAll() => GetAll( UnKnownId );

        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        protected virtual void Dispose( bool disposing )
        {
            // The subscription is only set by Initialize, so disposing an uninitialized repository
            // throws here.
            _eventSubscription.Dispose();
        }

        #endregion

        #region Set and get from storage items

        /// <summary>
        /// Returns the current item storage information for the given dto.
        /// </summary>
        /// <param name="dto">Dto to get the information for</param>
        /// <returns>Item-Storage-Information</returns>
        protected IItemStorageInformation GetCurrentStorageInformation(TDto dto)
        {
            // Both lookups throw KeyNotFoundException when the dto is unknown or the watcher no
            // longer lists its storage id.
            var itemStorageId = StorageItems[ dto.Id ].Id;
            return StorageWatcher.StorageItems[itemStorageId];
        }

        /// <summary>
        /// Creates an internal changed information
        /// </summary>
        /// <param name="changedEventType">The type of change.</param>
        /// <param name="itemStorageInformation">The storage information.</param>
        /// <returns>StorageChangedInformation</returns>
        protected StorageChangedInformation CreateInternalChangedInformation(StorageChangedEventType changedEventType,
            IItemStorageInformation itemStorageInformation)
        {
            return StorageChangedInformation.ApplicationInternal( changedEventType, itemStorageInformation);
        }

        #endregion

        #region File handling

        public IReposityStorageWatcher StorageWatcher { get; private set; }
        private IDisposable _eventSubscription;
        private SynchronizeAsyncController? _controller;
        #endregion

        #region Loader

        /// <summary>
        /// Loads an dto from the storage from given filepath.
        /// </summary>
        /// <param name="filePath">Filepath of the file to load</param>
        /// <returns>Dto</returns>
        protected TDto LoadItem(string filePath)
        {
            var entity = ReadItemFromStorage(filePath);
            return Map(entity);
        }

        #endregion

        #region Add, Update, Delete and Commit item

        /// <summary>
        /// Adds the item to the storage.
        /// </summary>
        /// <param name="dto">Dto to add</param>
        protected async Task AddItem(TDto dto, string filePath)
        {
            WriteItemToFileStorage(dto, filePath);

            var item = ItemStorageInformation.CreateNewFromTypeFile(SupportedItemStorageSubType, filePath);
            StorageWatcher.StorageItems[ item.Id ] = item;

            HandleItemChange(StorageChangedEventType.ItemAdded, item);
        }

        /// <summary>
        /// Updates the item in the storage.
        /// </summary>
        /// <param name="dto">Dto to update</param>
        protected async Task UpdateItem( TDto dto )
        {
            var filePath = FindFilePath(dto);
            WriteItemToFileStorage(dto, filePath);

            HandleItemChange(dto, StorageChangedEventType.ItemUpdated);
        }

        /// <summary>
        /// Deletes an item from the storage.
        /// </summary>
        /// <param name="dto">Dto to delete</param>
        protected async Task DeleteItem(TDto dto)
        {
            var filePath = FindFilePath(dto);
            var storageInformation = GetCurrentStorageInformation(dto);

            RemoveItemFromStorage(filePath);

            RemoveItem( storageInformation.Id );
        }

        /// <summary>
        /// Handles the item change
        /// </summary>
        /// <param name="dto">Dto which was changed</param>
        /// <param name="storageChangedEventType">Type of change</param>
        private void HandleItemChange( TDto dto, StorageChangedEventType storageChangedEventType)
        {
            var itemStorageInformation = GetCurrentStorageInformation(dto);
            HandleItemChange( storageChangedEventType, itemStorageInformation );
        }

        /// <summary>
        /// Handles the item change
        /// </summary>
        /// <param name="storageChangedEventType">Type of change</param>
        /// <param name="itemStorageInformation">Storage information of the changed item</param>
        private void HandleItemChange( StorageChangedEventType storageChangedEventType, IItemStorageInformation itemStorageInformation )
        {
            var storageChange = CreateInternalChangedInformation( storageChangedEventType, itemStorageInformation );
            ReloadItem(storageChange);
        }

        /// <summary>
        /// Determines the filepath of an dto.
        /// </summary>
        /// <param name="dto">Dto to find the filepath for</param>
        /// <returns>Absolute filepath</returns>
        private string FindFilePath(TDto dto)
        {
            // Goes from dto id to storage id to path. An empty string is returned only when a null
            // path was stored.
            var itemStorageId = StorageItems[ dto.Id ].Id;
            var filePath = FilePaths[ itemStorageId ];
            return filePath ?? "";
        }

        #endregion

        #region File access

        /// <summary>
        /// Reads the content of the file from storage and returns it as storage entity.
        /// </summary>
        /// <param name="filePath">Path of the file to read</param>
        /// <returns>Storage entity</returns>
        private TStorageEntity ReadItemFromStorage(string filePath)
        {
            return _storageHandler.Load<TStorageEntity>(filePath);
        }

        /// <summary>
        /// Read-only date time, when a change of a storage item was made.
        /// </summary>
        protected DateTimeOffset LastStorageManipulation => _lastStorageManipulation;

        /// <summary>
        /// Writes the item to the file storage
        /// </summary>
        /// <param name="dto">Dto to write</param>
        /// <param name="filePath">Path of the file to write</param>
        private void WriteItemToFileStorage(TDto dto, string filePath)
        {
            // The time is stamped before writing, so it is updated even when the write then fails.
            _lastStorageManipulation =  DateTimeOffset.Now;

            _storageHandler.Store<TStorageEntity>(Map(dto), filePath);
        }

        /// <summary>
        /// Removes the item from the file storage
        /// </summary>
        /// <param name="filePath">Path of the file to delete</param>
        private void RemoveItemFromStorage(string filePath)
        {
            _lastStorageManipulation =  DateTimeOffset.Now;

            File.Delete(filePath);
        }

        #endregion

        /// <summary>
        /// Creates the controller once; later calls keep the first instance.
        /// </summary>
        public void AddRecorder()
        {
            _controller ??= new(this);
        }
        
    }
}
