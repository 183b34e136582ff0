#pragma warning disable
using System;
using System.Linq;

namespace Bridelor.Project.Model.Service
{
    /// <summary>
    /// Every public operation takes the same per-instance lock through _controller, so storage
    /// reads and writes on this service never overlap; the lock is created lazily by
    /// InitializeFirst on first use.
    /// </summary>
    [global::Calsavex.Aspects.Metalama.Synchronize.SynchronizeAttribute]
    public sealed class ZoneService : IZoneService, global::Calsavex.AppFactory.ISharedService, IDtoService<global::Bridelor.Project.Model.Dto.ZoneCollectionDto, global::Bridelor.Project.Model.Ids.ZoneCollectionId>
    {

        /// <summary>
        /// Occurs after the value of the <see cref="IZoneService.ItemDeleted" /> property has changed.
        /// </summary>
        /// <value>Event which is triggered when the item is deleted.</value>
        public global::Amarok.Events.Event<global::Bridelor.Project.Model.Ids.ZoneCollectionId> ItemDeleted => _eventSourceItemDeleted.Event;

        /// <summary>
        /// Notifies observers about a change of the <see cref="IZoneService.ItemDeleted" /> property.
        /// </summary>
        [global::Calsavex.Aspects.Metalama.Synchronize.ExitLockSynchronizationAttribute]
        private void RaiseEventItemDeleted(global::Bridelor.Project.Model.Ids.ZoneCollectionId arg)
        {
            this.InitializeFirst();
            // The lock is released before observers run so a handler can call back into this
            // service without waiting on the lock its caller holds; state may change between
            // LeaveLock and ReturnToLock.
            _controller?.LeaveLock();
            try
            {
                _eventSourceItemDeleted.Invoke(arg);
            }
            finally
            {
                // The lock is taken again before returning, because the calling operation still ends
                // with ExitLock and expects to hold it.
                _controller?.ReturnToLock();
            }
        }

        /// <summary>
        /// Occurs after the value of the <see cref="IZoneService.ItemAdded" /> property has changed.
        /// </summary>
        /// <value>Event which is triggered when the item is added.</value>
        public global::Amarok.Events.Event<global::Bridelor.Project.Model.Dto.ZoneCollectionDto> ItemAdded => _eventSourceItemAdded.Event;

        /// <summary>
        /// Notifies observers about a change of the <see cref="IZoneService.ItemAdded" /> property.
        /// </summary>
        [global::Calsavex.Aspects.Metalama.Synchronize.ExitLockSynchronizationAttribute]
        private void RaiseEventItemAdded(global::Bridelor.Project.Model.Dto.ZoneCollectionDto arg)
        {
            this.InitializeFirst();
            // Released for the same reason as the other raise methods: observers of ItemAdded may
            // call back into the service.
            _controller?.LeaveLock();
            try
            {
                _eventSourceItemAdded.Invoke(arg);
            }
            finally
            {
                _controller?.ReturnToLock();
            }
        }

        /// <summary>
        /// Occurs after the value of the <see cref="IZoneService.ItemUpdated" /> property has changed.
        /// </summary>
        /// <value>Event which is triggered when the item is updated.</value>
        public global::Amarok.Events.Event<global::Bridelor.Project.Model.Dto.ZoneCollectionDto> ItemUpdated => _eventSourceItemUpdated.Event;

        /// <summary>
        /// Notifies observers about a change of the <see cref="IZoneService.ItemUpdated" /> property.
        /// </summary>
        [global::Calsavex.Aspects.Metalama.Synchronize.ExitLockSynchronizationAttribute]
        private void RaiseEventItemUpdated(global::Bridelor.Project.Model.Dto.ZoneCollectionDto arg)
        {
            this.InitializeFirst();
            // Released so handlers of ItemUpdated can re-enter the service; retaken before the
            // caller's ExitLock runs.
            _controller?.LeaveLock();
            try
            {
                _eventSourceItemUpdated.Invoke(arg);
            }
            finally
            {
                _controller?.ReturnToLock();
            }
        }
        private readonly global::Amarok.Events.EventSource<global::Bridelor.Project.Model.Ids.ZoneCollectionId> _eventSourceItemDeleted = new global::Amarok.Events.EventSource<global::Bridelor.Project.Model.Ids.ZoneCollectionId>();
        private readonly global::Amarok.Events.EventSource<global::Bridelor.Project.Model.Dto.ZoneCollectionDto> _eventSourceItemAdded = new global::Amarok.Events.EventSource<global::Bridelor.Project.Model.Dto.ZoneCollectionDto>();
        private readonly global::Amarok.Events.EventSource<global::Bridelor.Project.Model.Dto.ZoneCollectionDto> _eventSourceItemUpdated = new global::Amarok.Events.EventSource<global::Bridelor.Project.Model.Dto.ZoneCollectionDto>();
        /// <summary>
        /// These four sources are public fields, so code outside the class can invoke them directly
        /// without taking the lock.
        /// </summary>
        public global::Amarok.Events.EventSource<global::Bridelor.Project.Model.Ids.ZoneCollectionId> _eventSourceCollectionAllItemsDeleted = new global::Amarok.Events.EventSource<global::Bridelor.Project.Model.Ids.ZoneCollectionId>();
        public global::Amarok.Events.EventSource<global::Bridelor.Project.Model.Ids.ZoneId> _eventSourceEntryDeleted = new global::Amarok.Events.EventSource<global::Bridelor.Project.Model.Ids.ZoneId>();
        public global::Amarok.Events.EventSource<global::Bridelor.Project.Model.Dto.ZoneDto> _eventSourceEntryAdded = new global::Amarok.Events.EventSource<global::Bridelor.Project.Model.Dto.ZoneDto>();
        public global::Amarok.Events.EventSource<global::Bridelor.Project.Model.Dto.ZoneDto> _eventSourceEntryUpdated = new global::Amarok.Events.EventSource<global::Bridelor.Project.Model.Dto.ZoneDto>();
        /// <summary>
        /// The logger is created with the attribute type as its category, not ZoneService.
        /// </summary>
        private global::Calsavex.Logging.ILog _log = global::Calsavex.Logging.Log.Create<global::Calsavex.Aspects.Metalama.Synchronize.SynchronizeAttribute>();
        private readonly global::Bridelor.Project.Storage.IProjectRepositoryService _projectRepositoryService;
        private global::Calsavex.Aspects.Metalama.Synchronize.SynchronizeAsyncController _controller;

        /// <summary>
        /// Initializes a new instance of the <see cref="ZoneService" /> class.
        /// </summary>
        public ZoneService(global::Bridelor.Project.Storage.IProjectRepositoryService projectRepositoryService)
        {
            _projectRepositoryService = projectRepositoryService;
        }

        /// <summary>
        /// Asynchronously checks whether an item with an given identifier exists in the collection of all items.
        /// </summary>
        /// <param name="id">The identifier of the item which should be checked.</param>
        /// <returns>Task with bool communication if an item exists..</returns>
        public async global::System.Threading.Tasks.Task<bool> Exists(global::Bridelor.Project.Model.Ids.ZoneCollectionId id)
        {
            this.InitializeFirst();
            // InitializeFirst has just set _controller, so the null-forgiving await only matters
            // if the controller were cleared elsewhere.
            await (this._controller?.EnterLockAsync()!);
            try
            {
                var result = await Exists_Source(id);
                return result;
            }
            finally
            {
                // ExitLock runs in a finally block, so the lock is released even if the repository
                // call throws.
                _controller?.ExitLock();
            }
        }

        private async global::System.Threading.Tasks.Task<bool> Exists_Source(global::Bridelor.Project.Model.Ids.ZoneCollectionId id)
        {
            return await _projectRepositoryService.ZoneRepository.Exists(id);
        }

        /// <summary>
        /// Asynchronously get an item with an given identifier from the collection of all items.
        /// </summary>
        /// <param name="id">The identifier of the item which should be returned.</param>
        /// <returns>Task with the requested dto.</returns>
        public async global::System.Threading.Tasks.Task<global::Bridelor.Project.Model.Dto.ZoneCollectionDto> Get(global::Bridelor.Project.Model.Ids.ZoneCollectionId id)
        {
            this.InitializeFirst();
            await (this._controller?.EnterLockAsync()!);
            try
            {
                var result = await Get_Source(id);
                return result;
            }
            finally
            {
                _controller?.ExitLock();
            }
        }

        private async global::System.Threading.Tasks.Task<global::Bridelor.Project.Model.Dto.ZoneCollectionDto> Get_Source(global::Bridelor.Project.Model.Ids.ZoneCollectionId id)
        {
            return await _projectRepositoryService.ZoneRepository.Get(id);
        }

        /// <summary>
        /// Asynchronously gets all items from the collection.
        /// </summary>
        /// <returns>Collection with all existing dto collections.</returns>
        public async global::System.Threading.Tasks.Task<global::System.Collections.Generic.IReadOnlyCollection<global::Bridelor.Project.Model.Dto.ZoneCollectionDto>> GetAll()
        {
            this.InitializeFirst();
            await (this._controller?.EnterLockAsync()!);
            try
            {
                var result = await GetAll_Source();
                return result;
            }
            finally
            {
                _controller?.ExitLock();
            }
        }

        private async global::System.Threading.Tasks.Task<global::System.Collections.Generic.IReadOnlyCollection<global::Bridelor.Project.Model.Dto.ZoneCollectionDto>> GetAll_Source()
        {
            return await _projectRepositoryService.ZoneRepository.GetAll();
        }

        /// <summary>
        /// Asynchronously add a new item to the collection of all items.
        /// </summary>
        /// <param name="dto">Dto of the requested item.</param>
        /// <param name="filePath">File to store the new dto.</param>
        public async global::System.Threading.Tasks.Task Add(global::Bridelor.Project.Model.Dto.ZoneCollectionDto dto, string filePath)
        {
            this.InitializeFirst();
            await (this._controller?.EnterLockAsync()!);
            try
            {
                await Add_Source(dto, filePath);
            }
            finally
            {
                _controller?.ExitLock();
            }
        }

        private async global::System.Threading.Tasks.Task Add_Source(global::Bridelor.Project.Model.Dto.ZoneCollectionDto dto, string filePath)
        {
            await _projectRepositoryService.ZoneRepository.Add(dto, filePath);
            // The event fires only after the repository add has completed; if Add throws,
            // observers are not notified.
            RaiseEventItemAdded(dto);
            return;
        }

        /// <summary>
        /// Asynchronously deletes an item with an given identifier from the collection of all items.
        /// </summary>
        /// <param name="id">The identifier of the item which should be deleted.</param>
        public async global::System.Threading.Tasks.Task Delete(global::Bridelor.Project.Model.Ids.ZoneCollectionId id)
        {
            this.InitializeFirst();
            await (this._controller?.EnterLockAsync()!);
            try
            {
                await Delete_Source(id);
            }
            finally
            {
                _controller?.ExitLock();
            }
        }

        private async global::System.Threading.Tasks.Task Delete_Source(global::Bridelor.Project.Model.Ids.ZoneCollectionId id)
        {
            await _projectRepositoryService.ZoneRepository.Delete(id);
            // Raised after the repository delete succeeds; a failing delete raises nothing.
            RaiseEventItemDeleted(id);
            return;
        }

        /// <summary>
        /// Asynchronously updates an existing item in the collection of all items.
        /// </summary>
        /// <param name="dto">Dto of the requested item.</param>
        /// <returns>Task with bool.</returns>
        public async global::System.Threading.Tasks.Task<bool> Update(global::Bridelor.Project.Model.Dto.ZoneCollectionDto dto)
        {
            this.InitializeFirst();
            await (this._controller?.EnterLockAsync()!);
            try
            {
                var result = await Update_Source(dto);
                return result;
            }
            finally
            {
                _controller?.ExitLock();
            }
        }

        private async global::System.Threading.Tasks.Task<bool> Update_Source(global::Bridelor.Project.Model.Dto.ZoneCollectionDto dto)
        {
            await _projectRepositoryService.ZoneRepository.Update(dto);
            RaiseEventItemUpdated(dto);
            // Always returns true once the repository update returns; a failure surfaces as an
            // exception, not as false.
            return true;
        }

        /// <summary>
        /// Occurs after the value of the <see cref="IZoneService.CollectionAllItemsDeleted" /> property has changed.
        /// </summary>
        /// <value>Event which is triggered when the item is deleted.</value>
        public global::Amarok.Events.Event<global::Bridelor.Project.Model.Ids.ZoneCollectionId> CollectionAllItemsDeleted => _eventSourceCollectionAllItemsDeleted.Event;

        /// <summary>
        /// Notifies observers about a change of the <see cref="IZoneService.CollectionAllItemsDeleted" /> property.
        /// </summary>
        [global::Calsavex.Aspects.Metalama.Synchronize.ExitLockSynchronizationAttribute]
        private void RaiseEventAllItemsDeleted(global::Bridelor.Project.Model.Ids.ZoneCollectionId arg)
        {
            // Released so observers of CollectionAllItemsDeleted can call back into the service.
            this.InitializeFirst();
            _controller?.LeaveLock();
            try
            {
                _eventSourceCollectionAllItemsDeleted.Invoke(arg);
            }
            finally
            {
                _controller?.ReturnToLock();
            }
        }

        /// <summary>
        /// Occurs after the value of the <see cref="IZoneService.EntryDeleted" /> property has changed.
        /// </summary>
        /// <value>Event which is triggered when the item is deleted.</value>
        public global::Amarok.Events.Event<global::Bridelor.Project.Model.Ids.ZoneId> EntryDeleted => _eventSourceEntryDeleted.Event;

        /// <summary>
        /// Notifies observers about a change of the <see cref="IZoneService.EntryDeleted" /> property.
        /// </summary>
        [global::Calsavex.Aspects.Metalama.Synchronize.ExitLockSynchronizationAttribute]
        private void RaiseEventItemDeleted(global::Bridelor.Project.Model.Ids.ZoneId arg)
        {
            this.InitializeFirst();
            _controller?.LeaveLock();
            try
            {
                _eventSourceEntryDeleted.Invoke(arg);
            }
            finally
            {
                _controller?.ReturnToLock();
            }
        }

        /// <summary>
        /// Occurs after the value of the <see cref="IZoneService.EntryAdded" /> property has changed.
        /// </summary>
        /// <value>Event which is triggered when the item is added.</value>
        public global::Amarok.Events.Event<global::Bridelor.Project.Model.Dto.ZoneDto> EntryAdded => _eventSourceEntryAdded.Event;

        /// <summary>
        /// Notifies observers about a change of the <see cref="IZoneService.EntryAdded" /> property.
        /// </summary>
        [global::Calsavex.Aspects.Metalama.Synchronize.ExitLockSynchronizationAttribute]
        private void RaiseEventItemAdded(global::Bridelor.Project.Model.Dto.ZoneDto arg)
        {
            this.InitializeFirst();
            _controller?.LeaveLock();
            try
            {
                _eventSourceEntryAdded.Invoke(arg);
            }
            finally
            {
                _controller?.ReturnToLock();
            }
        }

        /// <summary>
        /// Occurs after the value of the <see cref="IZoneService.EntryUpdated" /> property has changed.
        /// </summary>
        /// <value>Event which is triggered when the item is updated.</value>
        public global::Amarok.Events.Event<global::Bridelor.Project.Model.Dto.ZoneDto> EntryUpdated => _eventSourceEntryUpdated.Event;

        /// <summary>
        /// Notifies observers about a change of the <see cref="IZoneService.EntryUpdated" /> property.
        /// </summary>
        [global::Calsavex.Aspects.Metalama.Synchronize.ExitLockSynchronizationAttribute]
        private void RaiseEventItemUpdated(global::Bridelor.Project.Model.Dto.ZoneDto arg)
        {
            this.InitializeFirst();
            _controller?.LeaveLock();
            try
            {
                _eventSourceEntryUpdated.Invoke(arg);
            }
            finally
            {
                _controller?.ReturnToLock();
            }
        }

        /// <summary>
        /// Asynchronously checks whether an item with an given identifier exists in a specific collection of items.
        /// </summary>
        /// <param name="collectionId">The identifier of the collection in which the item should be checked for existence.</param>
        /// <param name="id">The identifier of the item which should be checked.</param>
        /// <returns>Task with bool communication if an item exists..</returns>
        public async global::System.Threading.Tasks.Task<bool> Exists(global::Bridelor.Project.Model.Ids.ZoneCollectionId collectionId, global::Bridelor.Project.Model.Ids.ZoneId id)
        {
            this.InitializeFirst();
            await (this._controller?.EnterLockAsync()!);
            try
            {
                var result = await Exists_Source(collectionId, id);
                return result;
            }
            finally
            {
                _controller?.ExitLock();
            }
        }

        private async global::System.Threading.Tasks.Task<bool> Exists_Source(global::Bridelor.Project.Model.Ids.ZoneCollectionId collectionId, global::Bridelor.Project.Model.Ids.ZoneId id)
        {
            // Loads the whole collection and scans its zones; the answer is false for an empty
            // collection.
            return (await _projectRepositoryService.ZoneRepository.Get(collectionId)).Zones.Any(item => item.Id.Equals(id));
        }

        /// <summary>
        /// Asynchronously get an item with an given identifier from a specific collection of items.
        /// </summary>
        /// <param name="collectionId">The identifier of the collection in which the item should be searched.</param>
        /// <param name="id">The identifier of the item which should be returned.</param>
        /// <returns>Task with the requested dto.</returns>
        /// <exception cref="ArgumentException"></exception>
        public async global::System.Threading.Tasks.Task<global::Bridelor.Project.Model.Dto.ZoneDto> Get(global::Bridelor.Project.Model.Ids.ZoneCollectionId collectionId, global::Bridelor.Project.Model.Ids.ZoneId id)
        {
            this.InitializeFirst();
            await (this._controller?.EnterLockAsync()!);
            try
            {
                var result = await Get_Source(collectionId, id);
                return result;
            }
            finally
            {
                _controller?.ExitLock();
            }
        }

        private async global::System.Threading.Tasks.Task<global::Bridelor.Project.Model.Dto.ZoneDto> Get_Source(global::Bridelor.Project.Model.Ids.ZoneCollectionId collectionId, global::Bridelor.Project.Model.Ids.ZoneId id)
        {
            var collection = await _projectRepositoryService.ZoneRepository.Get(collectionId);

            // Checks first so a missing zone gives an ArgumentException naming both ids, instead
            // of the InvalidOperationException that First would throw.
            if (!collection.Zones.Any(item => item.Id.Equals(id)))
            {
                throw new ArgumentException($"Zone with id = {id} does not exists in collection {collectionId}");
            }
            else
            {
                // If several zones share the id, the first one in stored order is returned.
                return collection.Zones.First(item => item.Id.Equals(id));
            }
        }

        /// <summary>
        /// Asynchronously gets all items from a specific collection of items.
        /// </summary>
        /// <param name="collectionId">The identifier of the collection in which the items should be searched.</param>
        /// <returns>Collection with all existing dtos.</returns>
        public async global::System.Threading.Tasks.Task<global::System.Collections.Generic.IReadOnlyCollection<global::Bridelor.Project.Model.Dto.ZoneDto>> GetAll(global::Bridelor.Project.Model.Ids.ZoneCollectionId collectionId)
        {
            this.InitializeFirst();
            await (this._controller?.EnterLockAsync()!);
            try
            {
                var result = await GetAll_Source(collectionId);
                return result;
            }
            finally
            {
                _controller?.ExitLock();
            }
        }

        private async global::System.Threading.Tasks.Task<global::System.Collections.Generic.IReadOnlyCollection<global::Bridelor.Project.Model.Dto.ZoneDto>> GetAll_Source(global::Bridelor.Project.Model.Ids.ZoneCollectionId collectionId)
        {
            // Returns the stored list itself, not a copy.
            return (await _projectRepositoryService.ZoneRepository.Get(collectionId)).Zones;
        }

        /// <summary>
        /// Asynchronously add a new item to a specific collection of items.
        /// </summary>
        /// <param name="collectionId">The identifier of the collection in which the item should be added.</param>
        /// <param name="dto">Dto of the requested item.</param>
        public async global::System.Threading.Tasks.Task Add(global::Bridelor.Project.Model.Ids.ZoneCollectionId collectionId, global::Bridelor.Project.Model.Dto.ZoneDto dto)
        {
            this.InitializeFirst();
            await (this._controller?.EnterLockAsync()!);
            try
            {
                await Add_Source(collectionId, dto);
            }
            finally
            {
                _controller?.ExitLock();
            }
        }

        /// <summary>
        /// Read-modify-write on the whole collection: the zone list is copied, changed, and written
        /// back as a new record, so the stored collection object is not mutated in place.
        /// </summary>
        private async global::System.Threading.Tasks.Task Add_Source(global::Bridelor.Project.Model.Ids.ZoneCollectionId collectionId, global::Bridelor.Project.Model.Dto.ZoneDto dto)
        {
            var currentDto = await _projectRepositoryService.ZoneRepository.Get(collectionId);
            var newZones = currentDto.Zones.ToList();
            // No duplicate check: adding a zone whose id already exists leaves two entries with
            // that id.
            newZones.Add(dto);
            // The with expression copies every other property of the collection and replaces only
            // Zones.
            var newDto = currentDto with {Zones = newZones};
            await _projectRepositoryService.ZoneRepository.Update(newDto);
            // Resolves to the ZoneDto overload, so EntryAdded fires, not ItemAdded.
            RaiseEventItemAdded(dto);
            return;
        }

        /// <summary>
        /// Asynchronously deletes an item with an given identifier from a specific collection of items.
        /// </summary>
        /// <param name="collectionId">The identifier of the collection in which the item should be located.</param>
        /// <param name="id">The identifier of the item which should be deleted.</param>
        public async global::System.Threading.Tasks.Task Delete(global::Bridelor.Project.Model.Ids.ZoneCollectionId collectionId, global::Bridelor.Project.Model.Ids.ZoneId id)
        {
            this.InitializeFirst();
            await (this._controller?.EnterLockAsync()!);
            try
            {
                await Delete_Source(collectionId, id);
            }
            finally
            {
                _controller?.ExitLock();
            }
        }

        private async global::System.Threading.Tasks.Task Delete_Source(global::Bridelor.Project.Model.Ids.ZoneCollectionId collectionId, global::Bridelor.Project.Model.Ids.ZoneId id)
        {
            var currentDto = await _projectRepositoryService.ZoneRepository.Get(collectionId);
            var newZones = currentDto.Zones.ToList();
            // Removes every zone with this id; if none match, the collection is still written back
            // and EntryDeleted still fires.
            newZones.RemoveAll(item => item.Id.Equals(id));
            var newDto = currentDto with {Zones = newZones};
            await _projectRepositoryService.ZoneRepository.Update(newDto);
            // Resolves to the ZoneId overload, so EntryDeleted fires.
            RaiseEventItemDeleted(id);
            return;
        }

        /// <summary>
        /// Asynchronously deletes all items from a specific collection of items.
        /// </summary>
        /// <param name="collectionId">The identifier of the collection in which the items should be located.</param>
        public async global::System.Threading.Tasks.Task DeleteAll(global::Bridelor.Project.Model.Ids.ZoneCollectionId collectionId)
        {
            this.InitializeFirst();
            await (this._controller?.EnterLockAsync()!);
            try
            {
                await DeleteAll_Source(collectionId);
            }
            finally
            {
                _controller?.ExitLock();
            }
        }

        /// <summary>
        /// The collection record itself is kept; only its zone list is emptied, and it is written
        /// back even if it was already empty.
        /// </summary>
        private async global::System.Threading.Tasks.Task DeleteAll_Source(global::Bridelor.Project.Model.Ids.ZoneCollectionId collectionId)
        {
            var currentDto = await _projectRepositoryService.ZoneRepository.Get(collectionId);
            var newZones = currentDto.Zones.ToList();
            newZones.Clear();
            var newDto = currentDto with {Zones = newZones};
            await _projectRepositoryService.ZoneRepository.Update(newDto);
            // One CollectionAllItemsDeleted event for the whole collection; no EntryDeleted is
            // raised per zone.
            RaiseEventAllItemsDeleted(collectionId);
            return;
        }

        /// <summary>
        /// Asynchronously updates an existing item in a specific collection of items.
        /// </summary>
        /// <param name="collectionId">The identifier of the collection in which the item to be updated is located.</param>
        /// <param name="dto">Dto of the requested item.</param>
        /// <returns>Task with bool.</returns>
        public async global::System.Threading.Tasks.Task<bool> Update(global::Bridelor.Project.Model.Ids.ZoneCollectionId collectionId, global::Bridelor.Project.Model.Dto.ZoneDto dto)
        {
            this.InitializeFirst();
            await (this._controller?.EnterLockAsync()!);
            try
            {
                var result = await Update_Source(collectionId, dto);
                return result;
            }
            finally
            {
                _controller?.ExitLock();
            }
        }

        /// <summary>
        /// Update is remove-then-append: the zone moves to the end of the list, and if no zone had
        /// this id it is simply added.
        /// </summary>
        private async global::System.Threading.Tasks.Task<bool> Update_Source(global::Bridelor.Project.Model.Ids.ZoneCollectionId collectionId, global::Bridelor.Project.Model.Dto.ZoneDto dto)
        {
            var currentDto = await _projectRepositoryService.ZoneRepository.Get(collectionId);
            var newZones = currentDto.Zones.ToList();
            newZones.RemoveAll(item => item.Id.Equals(dto.Id));
            newZones.Add(dto);
            var newDto = currentDto with {Zones = newZones};
            await _projectRepositoryService.ZoneRepository.Update(newDto);
            // Resolves to the ZoneDto overload, so EntryUpdated fires; the result is always true
            // once the write returns.
            RaiseEventItemUpdated(dto);
            return true;
        }

        /// <summary>
        /// Lazy creation: two threads calling in at the same time both end up using the one
        /// controller that was published first.
        /// </summary>
        private void InitializeFirst()
        {
            if (_controller == null)
            {
                System.Threading.Interlocked.CompareExchange(ref _controller, new global::Calsavex.Aspects.Metalama.Synchronize.SynchronizeAsyncController(this), null);
            }
        }
#pragma warning restore
    }
}
