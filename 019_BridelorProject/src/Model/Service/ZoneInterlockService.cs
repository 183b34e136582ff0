/*
 * Serves zone interlock collections, and the interlock entries inside them, from the project
 * repository's InterlockRepository. Each public data method follows the same sequence: call
 * InitializeFirst, await the shared controller's EnterLockAsync, delegate to a private _Source
 * twin that does the repository work, then call ExitLock in a finally block. The whole-collection
 * Add, Delete and Update methods raise ItemAdded, ItemDeleted or ItemUpdated after the repository
 * call returns, and step out of the lock with LeaveLock while subscribers run. Entry-level methods
 * load a collection, edit a copied list of its entries and write a new record back through
 * repository Update, raising no event.
 */
using Amarok.Events;

using Calsavex.Aspects;
using Calsavex.AppFactory;
using Calsavex.Logging;
using Calsavex.Shared.Id;

using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Storage;

namespace Bridelor.Project.Model.Service
{
    /// <summary>
    /// The instance state shared by every method is the three event sources, the repository service
    /// and the lazily created controller.
    /// </summary>
    [Calsavex.Aspects.Metalama.Synchronize.SynchronizeAttribute]
    public sealed class ZoneInterlockService : IZoneInterlockService
    {
        #region Events

        // internal event sources defined
        private readonly EventSource<ZoneInterlockCollectionId> _eventSourceItemDeleted = new();
        /// <summary>
        /// Added and updated events carry the whole collection DTO. The deleted event carries only
        /// the collection id, because Delete receives nothing more.
        /// </summary>
        private readonly EventSource<ZoneInterlockCollectionDto> _eventSourceItemAdded = new();
        private readonly EventSource<ZoneInterlockCollectionDto> _eventSourceItemUpdated = new();

        // event definition with event raise
        public Event<ZoneInterlockCollectionId> ItemDeleted => _eventSourceItemDeleted.Event;
        /// <summary>
        /// Subscribers run between LeaveLock and ReturnToLock, so they are invoked after the
        /// controller has stepped out of the lock the calling operation entered. ReturnToLock sits
        /// in finally, so the lock is taken back even if a handler throws, before control returns
        /// to the caller's own finally and ExitLock.
        /// </summary>
        [Calsavex.Aspects.Metalama.Synchronize.ExitLockSynchronizationAttribute]
        private void RaiseEventItemDeleted(ZoneInterlockCollectionId arg)
        {
            // When reached from a _Source method this is a no-op, because the public wrapper has
            // already created the controller.
            InitializeFirst();
            _controller?.LeaveLock();
            try
            {
                _eventSourceItemDeleted.Invoke(arg);
            }
            finally
            {
                _controller?.ReturnToLock();
            }
        }
        /// <summary>
        /// Same LeaveLock and ReturnToLock pattern as RaiseEventItemDeleted; only Add_Source for a
        /// whole collection invokes it, after the repository Add completes.
        /// </summary>
        public Event<ZoneInterlockCollectionDto> ItemAdded => _eventSourceItemAdded.Event;
        [Calsavex.Aspects.Metalama.Synchronize.ExitLockSynchronizationAttribute]
        private void RaiseEventItemAdded(ZoneInterlockCollectionDto arg)
        {
            InitializeFirst();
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
        /// Only the whole-collection Update_Source invokes this; the entry-level Update writes
        /// through the repository without raising it.
        /// </summary>
        public Event<ZoneInterlockCollectionDto> ItemUpdated => _eventSourceItemUpdated.Event;
        [Calsavex.Aspects.Metalama.Synchronize.ExitLockSynchronizationAttribute]
        private void RaiseEventItemUpdated(ZoneInterlockCollectionDto arg)
        {
            InitializeFirst();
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

        #endregion

        private ILog _log = Log.Create<Calsavex.Aspects.Metalama.Synchronize.SynchronizeAttribute>();
        /// <summary>
        /// Every operation reads or writes through this service's InterlockRepository.
        /// </summary>
        private readonly IProjectRepositoryService _projectRepositoryService;
        /// <summary>
        /// Null until the first InitializeFirst call and then shared by every method of this
        /// instance; it is only ever assigned through Interlocked.CompareExchange.
        /// </summary>
        private Calsavex.Aspects.Metalama.Synchronize.SynchronizeAsyncController? _controller;

        public ZoneInterlockService(IProjectRepositoryService projectRepositoryService)
        {
            _projectRepositoryService = projectRepositoryService;
        }

        #region IDtoService Implementation

        // Existence Check
        public async Task<bool> Exists(ZoneInterlockCollectionId id)
        {
            // InitializeFirst must come first. With _controller still null, the null-conditional
            // call would yield a null task, and awaiting it throws NullReferenceException.
            InitializeFirst();
            await _controller?.EnterLockAsync();
            try
            {
                // The work runs inside try, so ExitLock in finally runs whether the repository
                // call returns or throws.
                return await Exists_Source(id);
            }
            finally
            {
                _controller?.ExitLock();
            }
        }
        /// <summary>
        /// The _Source methods are only called from their public wrappers after EnterLockAsync, so
        /// calling one directly bypasses the controller.
        /// </summary>
        private async Task<bool> Exists_Source(ZoneInterlockCollectionId id)
        {
            return await _projectRepositoryService.InterlockRepository.Exists(id);
        }

        // Get Single
        public async Task<ZoneInterlockCollectionDto> Get(ZoneInterlockCollectionId id)
        {
            InitializeFirst();
            await _controller?.EnterLockAsync();
            try
            {
                return await Get_Source(id);
            }
            finally
            {
                _controller?.ExitLock();
            }
        }
        private async Task<ZoneInterlockCollectionDto> Get_Source(ZoneInterlockCollectionId id)
        {
            return await _projectRepositoryService.InterlockRepository.Get(id);
        }

        // Get All
        public async Task<IReadOnlyCollection<ZoneInterlockCollectionDto>> GetAll()
        {
            InitializeFirst();
            await _controller?.EnterLockAsync();
            try
            {
                return await GetAll_Source();
            }
            finally
            {
                _controller?.ExitLock();
            }
        }
        private async Task<IReadOnlyCollection<ZoneInterlockCollectionDto>> GetAll_Source()
        {
            return await _projectRepositoryService.InterlockRepository.GetAll();
        }

        // Add
        public async Task Add(ZoneInterlockCollectionDto dto, String filePath)
        {
            InitializeFirst();
            await _controller?.EnterLockAsync();
            try
            {
                await Add_Source(dto, filePath);
            }
            finally
            {
                _controller?.ExitLock();
            }
        }
        private async Task Add_Source(ZoneInterlockCollectionDto dto, String filePath)
        {
            // If the repository Add throws, ItemAdded is never raised and the exception reaches
            // the caller.
            await _projectRepositoryService.InterlockRepository.Add(dto, filePath);
            RaiseEventItemAdded(dto);
        }

        // Delete
        public async Task Delete(ZoneInterlockCollectionId id)
        {
            InitializeFirst();
            await _controller?.EnterLockAsync();
            try
            {
                await Delete_Source(id);
            }
            finally
            {
                _controller?.ExitLock();
            }
        }
        private async Task Delete_Source(ZoneInterlockCollectionId id)
        {
            await _projectRepositoryService.InterlockRepository.Delete(id);
            // Raised only after the repository Delete has returned, so subscribers are told about
            // a completed removal.
            RaiseEventItemDeleted(id);
        }

        // Update
        public async Task<bool> Update(ZoneInterlockCollectionDto dto)
        {
            InitializeFirst();
            await _controller?.EnterLockAsync();
            try
            {
                return await Update_Source(dto);
            }
            finally
            {
                _controller?.ExitLock();
            }
        }
        private async Task<bool> Update_Source(ZoneInterlockCollectionDto dto)
        {
            await _projectRepositoryService.InterlockRepository.Update(dto);
            RaiseEventItemUpdated(dto);
            // Returns true whenever the repository Update completes; a failure surfaces as an
            // exception, never as false.
            return true;
        }

        #endregion

        #region IZoneBasedDtoService Implementation

        /// <summary>
        /// Entry-level members key entries by zone id, matched against each entry's SourceZoneId.
        /// </summary>
        public async Task<ZoneInterlockDto> Get(ZoneInterlockCollectionId collectionId, ZoneId id)
        {
            InitializeFirst();
            await _controller?.EnterLockAsync();
            try
            {
                return await Get_Source(collectionId, id);
            }
            finally
            {
                _controller?.ExitLock();
            }
        }
        private async Task<ZoneInterlockDto> Get_Source(ZoneInterlockCollectionId collectionId, ZoneId id)
        {
            var collection = await _projectRepositoryService.InterlockRepository.Get(collectionId);
            // The check turns a missing entry into an ArgumentException that names both ids,
            // instead of the InvalidOperationException First would throw. If several entries share
            // the SourceZoneId, the earliest in list order is returned.
            if (!collection.Interlocks.Any(item => item.SourceZoneId.Equals(id)))
                throw new ArgumentException($"ZoneInterlock with id = {id} does not exists in collection {collectionId}");

            return collection.Interlocks.First(item => item.SourceZoneId.Equals(id));
        }

        public async Task<IReadOnlyList<ZoneInterlockDto>> GetAllEntries(ZoneInterlockCollectionId collectionId)
        {
            InitializeFirst();
            await _controller?.EnterLockAsync();
            try
            {
                return await GetAllEntries_Source(collectionId);
            }
            finally
            {
                _controller?.ExitLock();
            }
        }
        private async Task<IReadOnlyList<ZoneInterlockDto>> GetAllEntries_Source(ZoneInterlockCollectionId collectionId)
        {
            var collection = await _projectRepositoryService.InterlockRepository.Get(collectionId);
            // Returns the collection's Interlocks as fetched, without building a new list here.
            return collection.Interlocks;
        }

        public async Task Add(ZoneInterlockCollectionId collectionId, ZoneInterlockDto dto)
        {
            InitializeFirst();
            await _controller?.EnterLockAsync();
            try
            {
                await Add_Source(collectionId, dto);
            }
            finally
            {
                _controller?.ExitLock();
            }
        }
        private async Task Add_Source(ZoneInterlockCollectionId collectionId, ZoneInterlockDto dto)
        {
            var collection = await _projectRepositoryService.InterlockRepository.Get(collectionId);
            // ToList copies the entries, so the list held by the fetched collection is not edited
            // in place; the with expression then builds a new record carrying the new list.
            var items = collection.Interlocks.ToList();
            // There is no duplicate check. Adding a dto whose SourceZoneId is already present
            // leaves two entries, and Get returns the earlier one.
            items.Add(dto);
            var updated = collection with { Interlocks = items };
            // The whole collection is written back through repository Update, and no ItemUpdated
            // event is raised for entry-level changes.
            await _projectRepositoryService.InterlockRepository.Update(updated);
        }

        public async Task Delete(ZoneInterlockCollectionId collectionId, ZoneInterlockDto dto)
        {
            InitializeFirst();
            await _controller?.EnterLockAsync();
            try
            {
                await Delete_Source(collectionId, dto);
            }
            finally
            {
                _controller?.ExitLock();
            }
        }
        private async Task Delete_Source(ZoneInterlockCollectionId collectionId, ZoneInterlockDto dto)
        {
            var collection = await _projectRepositoryService.InterlockRepository.Get(collectionId);
            var items = collection.Interlocks.ToList();
            // Matches on SourceZoneId only, so every entry with that zone id is removed and the
            // other fields of dto play no part. An unmatched id still rewrites the collection
            // unchanged.
            items.RemoveAll(item => item.SourceZoneId.Equals(dto.SourceZoneId));
            var updated = collection with { Interlocks = items };
            await _projectRepositoryService.InterlockRepository.Update(updated);
        }

        public async Task DeleteAll(ZoneInterlockCollectionId collectionId)
        {
            InitializeFirst();
            await _controller?.EnterLockAsync();
            try
            {
                await DeleteAll_Source(collectionId);
            }
            finally
            {
                _controller?.ExitLock();
            }
        }
        private async Task DeleteAll_Source(ZoneInterlockCollectionId collectionId)
        {
            var collection = await _projectRepositoryService.InterlockRepository.Get(collectionId);
            var items = collection.Interlocks.ToList();
            // Clearing keeps the collection itself, stored with an empty Interlocks list, whereas
            // Delete by collection id removes the collection through the repository.
            items.Clear();
            var updated = collection with { Interlocks = items };
            await _projectRepositoryService.InterlockRepository.Update(updated);
        }

        public async Task<bool> Update(ZoneInterlockCollectionId collectionId, ZoneInterlockDto dto)
        {
            InitializeFirst();
            await _controller?.EnterLockAsync();
            try
            {
                return await Update_Source(collectionId, dto);
            }
            finally
            {
                _controller?.ExitLock();
            }
        }
        private async Task<bool> Update_Source(ZoneInterlockCollectionId collectionId, ZoneInterlockDto dto)
        {
            var collection = await _projectRepositoryService.InterlockRepository.Get(collectionId);
            var items = collection.Interlocks.ToList();
            // Replacement is remove-then-append, so the updated entry moves to the end: entries
            // [A, B, C] updated with B' become [A, C, B']. If no entry matched, this behaves like
            // Add.
            items.RemoveAll(item => item.SourceZoneId.Equals(dto.SourceZoneId));
            items.Add(dto);
            var updated = collection with { Interlocks = items };
            await _projectRepositoryService.InterlockRepository.Update(updated);
            // Returns true once the write completes; there is no false path.
            return true;
        }

        #endregion

        /// <summary>
        /// The controller is created lazily and bound to this instance. Concurrent first calls all
        /// end up using the same published controller.
        /// </summary>
        private void InitializeFirst()
        {
            // The null check skips the allocation once a controller exists. If two threads both
            // see null, both construct a controller, only the first CompareExchange stores its
            // instance, and the other is discarded.
            if (_controller == null)
                System.Threading.Interlocked.CompareExchange(ref _controller, new Calsavex.Aspects.Metalama.Synchronize.SynchronizeAsyncController(this), null);
        }
    }
}
