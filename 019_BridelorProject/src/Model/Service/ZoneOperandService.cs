/*
 * Serves zone operand collections, and the operands inside them, from the project repository's
 * ZoneOperandsRepository. Every public data method uses the same controller sequence:
 * InitializeFirst, await EnterLockAsync, call the private _Source twin, then ExitLock in finally.
 * The whole-collection Add, Delete and single-argument Update raise ItemAdded, ItemDeleted or
 * ItemUpdated after the repository call, stepping out of the lock through LeaveLock while
 * subscribers run. Operand-level methods match entries on their Id, edit a copied list and store a
 * new record through repository Update without raising events. The Update overload that takes a
 * whole collection together with an id likewise raises no event.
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
    /// and one lazily created controller.
    /// </summary>
    [Calsavex.Aspects.Metalama.Synchronize.SynchronizeAttribute]
    public sealed class ZoneOperandService : IZoneOperandService
    {
        #region Events

        // internal event sources defined
        private readonly EventSource<ZoneOperandCollectionId> _eventSourceItemDeleted = new();
        /// <summary>
        /// Added and updated events carry the full collection DTO; deletion can only report the id,
        /// since that is all Delete is given.
        /// </summary>
        private readonly EventSource<ZoneOperandCollectionDto> _eventSourceItemAdded = new();
        private readonly EventSource<ZoneOperandCollectionDto> _eventSourceItemUpdated = new();

        // event definition with event raise
        public Event<ZoneOperandCollectionId> ItemDeleted => _eventSourceItemDeleted.Event;
        /// <summary>
        /// Handlers are invoked only after LeaveLock, so they run outside the lock held by the
        /// calling operation. The finally block calls ReturnToLock even when a handler throws, so
        /// the caller's ExitLock still runs against a re-entered lock.
        /// </summary>
        [Calsavex.Aspects.Metalama.Synchronize.ExitLockSynchronizationAttribute]
        private void RaiseEventItemDeleted(ZoneOperandCollectionId arg)
        {
            // Already a no-op here, because the public wrapper that led to this call created the
            // controller.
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
        /// Raised by the whole-collection Add_Source once the repository Add has returned; a
        /// failing Add raises nothing.
        /// </summary>
        public Event<ZoneOperandCollectionDto> ItemAdded => _eventSourceItemAdded.Event;
        [Calsavex.Aspects.Metalama.Synchronize.ExitLockSynchronizationAttribute]
        private void RaiseEventItemAdded(ZoneOperandCollectionDto arg)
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
        /// Raised only by the single-argument Update; the operand-level Update and the overload
        /// taking a collection and id do not raise it.
        /// </summary>
        public Event<ZoneOperandCollectionDto> ItemUpdated => _eventSourceItemUpdated.Event;
        [Calsavex.Aspects.Metalama.Synchronize.ExitLockSynchronizationAttribute]
        private void RaiseEventItemUpdated(ZoneOperandCollectionDto arg)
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
        /// Every operation goes through this service's ZoneOperandsRepository.
        /// </summary>
        private readonly IProjectRepositoryService _projectRepositoryService;
        /// <summary>
        /// Null until InitializeFirst publishes it; from then on one controller serves every method
        /// of this instance.
        /// </summary>
        private Calsavex.Aspects.Metalama.Synchronize.SynchronizeAsyncController? _controller;

        public ZoneOperandService(IProjectRepositoryService projectRepositoryService)
        {
            _projectRepositoryService = projectRepositoryService;
        }

        #region IDtoService Implementation

        // Existence Check
        public async Task<bool> Exists(ZoneOperandCollectionId id)
        {
            // Must precede the await: if _controller were still null, the null-conditional call
            // would produce a null task, and awaiting it throws NullReferenceException.
            InitializeFirst();
            await _controller?.EnterLockAsync();
            try
            {
                // Placing the work inside try guarantees ExitLock runs whether the repository call
                // succeeds or throws.
                return await Exists_Source(id);
            }
            finally
            {
                _controller?.ExitLock();
            }
        }
        /// <summary>
        /// Each _Source method is reached only through its public wrapper after EnterLockAsync; a
        /// direct call would run outside the controller.
        /// </summary>
        private async Task<bool> Exists_Source(ZoneOperandCollectionId id)
        {
            return await _projectRepositoryService.ZoneOperandsRepository.Exists(id);
        }

        // Get Single
        public async Task<ZoneOperandCollectionDto> Get(ZoneOperandCollectionId id)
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
        private async Task<ZoneOperandCollectionDto> Get_Source(ZoneOperandCollectionId id)
        {
            return await _projectRepositoryService.ZoneOperandsRepository.Get(id);
        }

        // Get All
        public async Task<IReadOnlyCollection<ZoneOperandCollectionDto>> GetAll()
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
        private async Task<IReadOnlyCollection<ZoneOperandCollectionDto>> GetAll_Source()
        {
            return await _projectRepositoryService.ZoneOperandsRepository.GetAll();
        }

        // Add
        public async Task Add(ZoneOperandCollectionDto dto, String filePath)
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
        private async Task Add_Source(ZoneOperandCollectionDto dto, String filePath)
        {
            await _projectRepositoryService.ZoneOperandsRepository.Add(dto, filePath);
            // The event follows the repository call, so subscribers only see collections whose Add
            // completed.
            RaiseEventItemAdded(dto);
        }

        // Delete
        public async Task Delete(ZoneOperandCollectionId id)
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
        private async Task Delete_Source(ZoneOperandCollectionId id)
        {
            await _projectRepositoryService.ZoneOperandsRepository.Delete(id);
            // Subscribers receive only the id, after the repository Delete has returned.
            RaiseEventItemDeleted(id);
        }

        // Update
        public async Task<bool> Update(ZoneOperandCollectionDto dto)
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
        private async Task<bool> Update_Source(ZoneOperandCollectionDto dto)
        {
            await _projectRepositoryService.ZoneOperandsRepository.Update(dto);
            RaiseEventItemUpdated(dto);
            // The result is true whenever the repository Update completes; errors propagate as
            // exceptions rather than a false result.
            return true;
        }

        #endregion

        #region IZoneBasedDtoService Implementation

        /// <summary>
        /// Operand-level members key entries by the operand's own Id, unlike interlock entries,
        /// which are keyed by source zone.
        /// </summary>
        public async Task<ZoneOperandDto> Get(ZoneOperandCollectionId collectionId, ZoneOperandId id)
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
        private async Task<ZoneOperandDto> Get_Source(ZoneOperandCollectionId collectionId, ZoneOperandId id)
        {
            var collection = await _projectRepositoryService.ZoneOperandsRepository.Get(collectionId);
            // A missing operand becomes an ArgumentException naming both ids instead of the
            // InvalidOperationException from First. With duplicate Ids, the first in list order
            // wins.
            if (!collection.Operands.Any(item => item.Id.Equals(id)))
                throw new ArgumentException($"ZoneOperand with id = {id} does not exists in collection {collectionId}");

            return collection.Operands.First(item => item.Id.Equals(id));
        }

        public async Task<IReadOnlyCollection<ZoneOperandDto>> GetAll(ZoneOperandCollectionId collectionId)
        {
            InitializeFirst();
            await _controller?.EnterLockAsync();
            try
            {
                return await GetAll_Source(collectionId);
            }
            finally
            {
                _controller?.ExitLock();
            }
        }
        private async Task<IReadOnlyCollection<ZoneOperandDto>> GetAll_Source(ZoneOperandCollectionId collectionId)
        {
            var collection = await _projectRepositoryService.ZoneOperandsRepository.Get(collectionId);
            // Hands back the collection's Operands as fetched, without building a new list here.
            return collection.Operands;
        }

        public async Task Add(ZoneOperandCollectionId collectionId, ZoneOperandDto dto)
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
        private async Task Add_Source(ZoneOperandCollectionId collectionId, ZoneOperandDto dto)
        {
            var collection = await _projectRepositoryService.ZoneOperandsRepository.Get(collectionId);
            // ToList copies the operands so the fetched collection's list is not edited in place;
            // the with expression yields a new record holding the copy.
            var items = collection.Operands.ToList();
            // No duplicate check is made, so adding an operand whose Id already exists produces
            // two entries, and Get returns the earlier.
            items.Add(dto);
            var updated = collection with { Operands = items };
            // The modified collection replaces the stored one through repository Update; no event
            // is raised for operand-level changes.
            await _projectRepositoryService.ZoneOperandsRepository.Update(updated);
        }

        public async Task Delete(ZoneOperandCollectionId collectionId, ZoneOperandDto dto)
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
        private async Task Delete_Source(ZoneOperandCollectionId collectionId, ZoneOperandDto dto)
        {
            var collection = await _projectRepositoryService.ZoneOperandsRepository.Get(collectionId);
            var items = collection.Operands.ToList();
            // Removes every operand whose Id matches dto.Id, ignoring its other fields. With no
            // match, the collection is rewritten unchanged.
            items.RemoveAll(item => item.Id.Equals(dto.Id));
            var updated = collection with { Operands = items };
            await _projectRepositoryService.ZoneOperandsRepository.Update(updated);
        }

        public async Task DeleteAll(ZoneOperandCollectionId id)
        {
            InitializeFirst();
            await _controller?.EnterLockAsync();
            try
            {
                await DeleteAll_Source(id);
            }
            finally
            {
                _controller?.ExitLock();
            }
        }
        private async Task DeleteAll_Source(ZoneOperandCollectionId id)
        {
            var collection = await _projectRepositoryService.ZoneOperandsRepository.Get(id);
            var items = collection.Operands.ToList();
            // The collection survives with an empty Operands list; removing the collection itself
            // is Delete by collection id.
            items.Clear();
            var updated = collection with { Operands = items };
            await _projectRepositoryService.ZoneOperandsRepository.Update(updated);
        }

        public async Task<bool> Update(ZoneOperandCollectionId collectionId, ZoneOperandDto dto)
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
        private async Task<bool> Update_Source(ZoneOperandCollectionId collectionId, ZoneOperandDto dto)
        {
            var collection = await _projectRepositoryService.ZoneOperandsRepository.Get(collectionId);
            var items = collection.Operands.ToList();
            // Replacement is remove-then-append, so the operand moves to the end: [X, Y, Z]
            // updated with Y' becomes [X, Z, Y']. When no Id matches, the call acts as Add.
            items.RemoveAll(item => item.Id.Equals(dto.Id));
            items.Add(dto);
            var updated = collection with { Operands = items };
            await _projectRepositoryService.ZoneOperandsRepository.Update(updated);
            // Always true once the write completes.
            return true;
        }

        /// <summary>
        /// Unlike the single-argument Update, this overload raises no ItemUpdated event.
        /// </summary>
        public async Task<Boolean> Update(ZoneOperandCollectionId collectionId, ZoneOperandCollectionDto collection)
        {
            InitializeFirst();
            await _controller?.EnterLockAsync();
            try
            {
                return await Update_Source(collectionId, collection);
            }
            finally
            {
                _controller?.ExitLock();
            }
        }
        private async Task<Boolean> Update_Source(ZoneOperandCollectionId collectionId, ZoneOperandCollectionDto collection)
        {
            // The passed collection is stored as given through repository Update, replacing
            // whatever operands were stored before.
            await _projectRepositoryService.ZoneOperandsRepository.Update(collection);
            return true;
        }

        #endregion

        /// <summary>
        /// The controller is created lazily for this instance. Concurrent first calls all end up
        /// using the same published controller.
        /// </summary>
        private void InitializeFirst()
        {
            // Skips allocation once a controller exists. Concurrent first callers may each
            // construct one, but CompareExchange stores only the first, and the rest are dropped.
            if (_controller == null)
                System.Threading.Interlocked.CompareExchange(ref _controller, new Calsavex.Aspects.Metalama.Synchronize.SynchronizeAsyncController(this), null);
        }
    }
}
