/*
 * Serves parameter collections and the parameter entries inside them, reading and writing through
 * the parameter, plant info, hardware zone and sequence repositories of the injected repository
 * service. Every public method that returns a Task, and both parent-walk helpers, follows the same
 * path. InitializeFirst creates the shared controller when needed, EnterLockAsync is awaited, and
 * the matching _Source method does the work. ExitLock then runs in a finally block, so the lock is
 * released even when the work throws. Mutations first write the changed collection back to the
 * repository and only then raise one of six events, whose Raise methods step out of the lock while
 * subscribers run and re-enter it afterwards. Entry edits copy the entry list, alter the copy and
 * store a new collection built with a record with-expression.
 */
using Amarok.Events;
using Calsavex.AppFactory;
using Calsavex.Aspects.Metalama.Synchronize;
using Calsavex.Logging;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Storage;

namespace Bridelor.Project.Model.Service;

/// <inheritdoc cref="IParameterService" />
[SynchronizeAttribute]
public sealed class ParameterService : IParameterService
{
    private readonly IProjectRepositoryService _projectRepositoryService;
    /// <summary>
    /// Null until the first call to InitializeFirst, then the single controller that every wrapper
    /// and Raise method enters and leaves; all locking in the class goes through this one instance.
    /// </summary>
    private SynchronizeAsyncController? _controller;

    /// <summary>
    /// Each event pairs a private EventSource, which only this class can invoke, with a public
    /// Event property for subscribers; the Raise method that follows each pair is the only place
    /// that source is invoked.
    /// </summary>
    private readonly EventSource<ParameterCollectionId> _eventSourceItemDeleted = new();

    public Event<ParameterCollectionId> ItemDeleted => _eventSourceItemDeleted.Event;

    [ExitLockSynchronization]
    private void RaiseEventItemDeleted(ParameterCollectionId arg)
    {
        // Ensures _controller exists, so the null-conditional LeaveLock really releases the lock
        // held by the calling mutation and subscribers run without the service lock held.
        this.InitializeFirst();
        this._controller?.LeaveLock();
        try
        {
            _eventSourceItemDeleted.Invoke(arg);
        }
        finally
        {
            // Reacquires the lock before control returns to the mutation, so the ExitLock in that
            // mutation's own finally block releases a lock it still holds.
            this._controller?.ReturnToLock();
        }
    }

    private readonly EventSource<ParameterCollectionDto> _eventSourceItemAdded = new();

    public Event<ParameterCollectionDto> ItemAdded => _eventSourceItemAdded.Event;

    [ExitLockSynchronization]
    private void RaiseEventItemAdded(ParameterCollectionDto arg)
    {
        this.InitializeFirst();
        this._controller?.LeaveLock();
        try
        {
            _eventSourceItemAdded.Invoke(arg);
        }
        finally
        {
            this._controller?.ReturnToLock();
        }
    }

    private readonly EventSource<ParameterCollectionDto> _eventSourceItemUpdated = new();

    public Event<ParameterCollectionDto> ItemUpdated => _eventSourceItemUpdated.Event;

    [ExitLockSynchronization]
    private void RaiseEventItemUpdated(ParameterCollectionDto arg)
    {
        this.InitializeFirst();
        this._controller?.LeaveLock();
        try
        {
            _eventSourceItemUpdated.Invoke(arg);
        }
        finally
        {
            this._controller?.ReturnToLock();
        }
    }

    /// <summary>
    /// The tuple events carry the collection id next to the entry id or dto, because an entry alone
    /// does not say which collection it belongs to.
    /// </summary>
    private readonly EventSource<(ParameterCollectionId collectionId, ParameterId id)> _entryDeleted = new();

    public Event<(ParameterCollectionId, ParameterId)> EntryDeleted => _entryDeleted.Event;


    [ExitLockSynchronization]
    private void RaiseEventEntryDeleted(ParameterCollectionId collectionId, ParameterId id)
    {
        this.InitializeFirst();
        this._controller?.LeaveLock();
        try
        {
            _entryDeleted.Invoke((collectionId, id));
        }
        finally
        {
            this._controller?.ReturnToLock();
        }
    }

    private readonly EventSource<(ParameterCollectionId collectionId, ParameterDto dto)> _entryAdded = new();

    public Event<(ParameterCollectionId, ParameterDto)> EntryAdded => _entryAdded.Event;

    [ExitLockSynchronization]
    private void RaiseEventEntryAdded(ParameterCollectionId collectionId, ParameterDto dto)
    {
        this.InitializeFirst();
        this._controller?.LeaveLock();
        try
        {
            _entryAdded.Invoke((collectionId, dto));
        }
        finally
        {
            this._controller?.ReturnToLock();
        }
    }

    private readonly EventSource<(ParameterCollectionId collectionId, ParameterDto dto)> _entryUpdated = new();

    public Event<(ParameterCollectionId, ParameterDto)> EntryUpdated => _entryUpdated.Event;

    [ExitLockSynchronization]
    private void RaiseEventEntryUpdated(ParameterCollectionId collectionId, ParameterDto dto)
    {
        this.InitializeFirst();
        this._controller?.LeaveLock();
        try
        {
            _entryUpdated.Invoke((collectionId, dto));
        }
        finally
        {
            this._controller?.ReturnToLock();
        }
    }

    private ILog _log = Log.Create<SynchronizeAttribute>();
    
    /// <summary>
    /// Initializes a new instance of the <see cref="ParameterService"/> class.
    /// </summary>
    /// <param name="projectRepositoryService">Repository which refers to data access.</param>
    public ParameterService(IProjectRepositoryService projectRepositoryService)
    {
        // Only stores the repository service; the lock controller is not created here but on first
        // use through InitializeFirst.
        _projectRepositoryService = projectRepositoryService;
    }

    /// <inheritdoc/>
    public async Task<bool> Exists(ParameterCollectionId collectionId, ParameterId id)
    {
        // InitializeFirst must run before EnterLockAsync, because _controller is dereferenced here
        // without a null check.
        this.InitializeFirst();
        await this._controller.EnterLockAsync();
        try
        {
            return await Exists_Source(collectionId, id);
        }
        finally
        {
            this._controller.ExitLock();
        }
    }
    private async Task<bool> Exists_Source(ParameterCollectionId collectionId, ParameterId id)
    {
        var parameterCollection = await _projectRepositoryService.ParameterRepository.Get(collectionId);
        // False when the loaded collection holds no entry with that id.
        return parameterCollection.Parameters.Any(item => item.Id.Equals(id));
    }

    /// <inheritdoc />
    public async Task<ParameterDto> Get(ParameterCollectionId collectionId, ParameterId id)
    {
        this.InitializeFirst();
        await this._controller.EnterLockAsync();
        try
        {
            return await Get_Source(collectionId, id);
        }
        finally
        {
            this._controller.ExitLock();
        }
    }
    private async Task<ParameterDto> Get_Source(ParameterCollectionId collectionId, ParameterId id)
    {
        var collection = await _projectRepositoryService.ParameterRepository.Get(collectionId);
        // Example: for a collection holding ids A and B, asking for C throws an ArgumentException
        // naming C and the collection id, while asking for B returns the first entry whose id
        // equals B.
        if (!collection.Parameters.Any(item => item.Id.Equals(id)))
        {
            throw new ArgumentException($"{nameof(ParameterDto)} with id = {id} does not exists in collection {collectionId}");
        }

        return collection.Parameters.First(item => item.Id.Equals(id));
    }

    /// <inheritdoc />
    public async Task<bool> Exists(ParameterCollectionId id)
    {
        this.InitializeFirst();
        await this._controller.EnterLockAsync();
        try
        {
            return await Exists_Source(id);
        }
        finally
        {
            this._controller.ExitLock();
        }
    }
    private async Task<bool> Exists_Source(ParameterCollectionId id)
    {
        // Defers entirely to the repository's own existence check, so unlike the entry overload it
        // loads no collection.
        return await this._projectRepositoryService.ParameterRepository.Exists(id);
    }

    /// <inheritdoc />
    public async Task<ParameterCollectionDto> Get(ParameterCollectionId id)
    {
        this.InitializeFirst();
        await this._controller.EnterLockAsync();
        try
        {
            return await Get_Source(id);
        }
        finally
        {
            this._controller.ExitLock();
        }
    }
    private async Task<ParameterCollectionDto> Get_Source(ParameterCollectionId id)
    {
        return await this._projectRepositoryService.ParameterRepository.Get(id);
    }

    /// <inheritdoc />
    public async Task<IReadOnlyCollection<ParameterCollectionDto>> GetAll()
    {
        this.InitializeFirst();
        await this._controller.EnterLockAsync();
        try
        {
            return await GetAll_Source();
        }
        finally
        {
            this._controller.ExitLock();
        }
    }
    private async Task<IReadOnlyCollection<ParameterCollectionDto>> GetAll_Source()
    {
        return await this._projectRepositoryService.ParameterRepository.GetAll();
    }

    /// <inheritdoc/>
    public async Task<IReadOnlyCollection<ParameterDto>> GetAllEntries(ParameterCollectionId collectionId)
    {
        this.InitializeFirst();
        await this._controller.EnterLockAsync();
        try
        {
            return await GetAllEntries_Source(collectionId);
        }
        finally
        {
            this._controller.ExitLock();
        }
    }
    private async Task<IReadOnlyCollection<ParameterDto>> GetAllEntries_Source(ParameterCollectionId collectionId)
    {
        // Hands back the collection's Parameters as the repository returned them; this method
        // makes no copy and applies no filter.
        return (await _projectRepositoryService.ParameterRepository.Get(collectionId)).Parameters;
    }

    /// <inheritdoc/>
    public async Task<HashSet<ParameterId>> GetAllIds(ParameterCollectionId collectionId)
    {
        this.InitializeFirst();
        await this._controller.EnterLockAsync();
        try
        {
            return await GetAllIds_Source(collectionId);
        }
        finally
        {
            this._controller.ExitLock();
        }
    }
    private async Task<HashSet<ParameterId>> GetAllIds_Source(ParameterCollectionId collectionId)
    {
        var parameters = await this._projectRepositoryService.ParameterRepository.Get(collectionId);
        // A set drops repeated ids: entries with ids A, B and A give the set {A, B}.
        var idList = new HashSet<ParameterId>();
        foreach (var parameter in parameters.Parameters)
        {
            idList.Add(parameter.Id);
        }
        return idList;
    }

    /// <inheritdoc/>
    public async Task<IReadOnlyList<ParameterDto>> GetAllIncludingFromParents(ParameterCollectionId collectionId)
    {
        this.InitializeFirst();
        await this._controller.EnterLockAsync();
        try
        {
            return await GetAllIncludingFromParents_Source(collectionId);
        }
        finally
        {
            this._controller.ExitLock();
        }
    }
    private async Task<IReadOnlyList<ParameterDto>> GetAllIncludingFromParents_Source(ParameterCollectionId collectionId)
    {
        // Concatenates the entries of every collection found by the parent walk, in walk order
        // from plant down to sequence. Entries with the same id at different levels are all kept,
        // and an unknown collection id yields an empty list.
        var parameters = new List<ParameterDto>();
        var parameterCollectionIds = await GetParameterIncludingParent(collectionId);
        foreach (var parameterCollectionId in parameterCollectionIds)
        {
            // Each collection is fetched through the public Get overload, one repository read per
            // id.
            var parameterCollection = await Get(parameterCollectionId);
            parameters.AddRange(parameterCollection.Parameters);
        }

        return parameters;
    }

    /// <inheritdoc/>
    public async Task<IReadOnlyList<ParameterDto>> GetAllIncludingFromParents(CmzCollectionId collectionId)
    {
        this.InitializeFirst();
        await this._controller.EnterLockAsync();
        try
        {
            return await GetAllIncludingFromParents_Source(collectionId);
        }
        finally
        {
            this._controller.ExitLock();
        }
    }
    private async Task<IReadOnlyList<ParameterDto>> GetAllIncludingFromParents_Source(CmzCollectionId collectionId)
    {
        // Same concatenation as the other overload, but the owner is located by a cmz collection
        // id while the walk still yields parameter collection ids.
        var parameters = new List<ParameterDto>();
        var parameterCollectionIds = await GetParameterIncludingParent(collectionId);
        foreach (var parameterCollectionId in parameterCollectionIds)
        {
            var parameterCollection = await Get(parameterCollectionId);
            parameters.AddRange(parameterCollection.Parameters);
        }

        return parameters;
    }

    /// <summary>
    /// Gets all collectionIds of a parameter including the Parameter of the parents (Plantinfo -> HardwareZone)
    /// </summary>
    /// <param name="collectionId">The parameter id to find collections for.</param>
    /// <returns>Collection of ParameterCollections id's.</returns>
    private async Task<IReadOnlyList<ParameterCollectionId>> GetParameterIncludingParent(ParameterCollectionId collectionId)
    {
        this.InitializeFirst();
        await this._controller.EnterLockAsync();
        try
        {
            return await GetParameterIncludingParent_Source(collectionId);
        }
        finally
        {
            this._controller.ExitLock();
        }
    }
    private async Task<IReadOnlyList<ParameterCollectionId>> GetParameterIncludingParent_Source(ParameterCollectionId collectionId)
    {
        // Searches plant infos in repository order and, inside each, checks the plant before its
        // hardware zones and each zone before its sequences; the first match ends the search, with
        // ids listed from outer to inner level. Example: plant P holds p1 and p2, its zone Z holds
        // z1, and Z's sequence S has s1. Asking for s1 returns p1, p2, z1, s1; asking for z1
        // returns p1, p2, z1; asking for p2 returns p1, p2.
        var parameterCollectionIds = new List<ParameterCollectionId>();
        var plantInfos = await _projectRepositoryService.PlantInfoRepository.GetAll();
        foreach (var plantinfo in plantInfos)
        {
            if (plantinfo.ParameterCollectionIds.Any(parcoll => parcoll.Equals(collectionId)))
            {
                // A plant-level match returns all of that plant's collections, the requested one
                // included.
                parameterCollectionIds.AddRange(plantinfo.ParameterCollectionIds);
                return parameterCollectionIds;
            }

            foreach (var hwZoneId in plantinfo.HwZoneIds)
            {
                // Zones and sequences are fetched one at a time, so an id that matches nothing
                // causes a read of every zone and sequence under every plant.
                var hwZone = await _projectRepositoryService.HardwareZoneInfoRepository.Get(hwZoneId);
                if (hwZone.ParameterCollectionIds.Any(parcoll => parcoll.Equals(collectionId)))
                {
                    parameterCollectionIds.AddRange(plantinfo.ParameterCollectionIds);
                    parameterCollectionIds.AddRange(hwZone.ParameterCollectionIds);
                    return parameterCollectionIds;
                }

                foreach (var sequenceId in hwZone.SequenceIds)
                {
                    var sequence = await _projectRepositoryService.SequenceInfoRepository.Get(sequenceId);
                    if (sequence.ParameterCollectionId.Equals(collectionId))
                    {
                        parameterCollectionIds.AddRange(plantinfo.ParameterCollectionIds);
                        parameterCollectionIds.AddRange(hwZone.ParameterCollectionIds);
                        // The sequence contributes only its single parameter collection id; ids
                        // from the different levels are appended without removing repeats.
                        parameterCollectionIds.Add(sequence.ParameterCollectionId);
                        return parameterCollectionIds;
                    }
                }
            }
        }

        // No owner was found, so the list is still empty.
        return parameterCollectionIds;
    }
    
    /// <summary>
    /// Gets all collectionIds of a parameter including the Parameter of the parents (Plantinfo -> HardwareZone)
    /// </summary>
    /// <param name="collectionId">The cmz collection id to find collections for.</param>
    /// <returns>Collection of ParameterCollections id's.</returns>
    private async Task<IReadOnlyList<ParameterCollectionId>> GetParameterIncludingParent(CmzCollectionId collectionId)
    {
        this.InitializeFirst();
        await this._controller.EnterLockAsync();
        try
        {
            return await GetParameterIncludingParent_Source(collectionId);
        }
        finally
        {
            this._controller.ExitLock();
        }
    }
    private async Task<IReadOnlyList<ParameterCollectionId>> GetParameterIncludingParent_Source(CmzCollectionId collectionId)
    {
        // Walks plants, zones and sequences in the same order as the other overload, but matches
        // on the plant's and zone's CmzCollectionIds lists and the sequence's single
        // CmzCollectionId. The result is still the parameter collection ids of the matched owner
        // and its ancestors.
        var parameterCollectionIds = new List<ParameterCollectionId>();
        var plantInfos = await _projectRepositoryService.PlantInfoRepository.GetAll();
        foreach (var plantinfo in plantInfos)
        {
            if (plantinfo.CmzCollectionIds.Any(cmzColl => cmzColl.Equals(collectionId)))
            {
                // A plant-level match yields only the plant's parameter collections, not any cmz
                // ids.
                parameterCollectionIds.AddRange(plantinfo.ParameterCollectionIds);
                return parameterCollectionIds;
            }

            foreach (var hwZoneId in plantinfo.HwZoneIds)
            {
                var hwZone = await _projectRepositoryService.HardwareZoneInfoRepository.Get(hwZoneId);
                if (hwZone.CmzCollectionIds.Any(cmzColl => cmzColl.Equals(collectionId)))
                {
                    parameterCollectionIds.AddRange(plantinfo.ParameterCollectionIds);
                    parameterCollectionIds.AddRange(hwZone.ParameterCollectionIds);
                    return parameterCollectionIds;
                }

                foreach (var sequenceId in hwZone.SequenceIds)
                {
                    var sequence = await _projectRepositoryService.SequenceInfoRepository.Get(sequenceId);
                    if (sequence.CmzCollectionId.Equals(collectionId))
                    {
                        parameterCollectionIds.AddRange(plantinfo.ParameterCollectionIds);
                        parameterCollectionIds.AddRange(hwZone.ParameterCollectionIds);
                        // Adds the sequence's parameter collection id, not the cmz id that
                        // matched.
                        parameterCollectionIds.Add(sequence.ParameterCollectionId);
                        return parameterCollectionIds;
                    }
                }
            }
        }

        return parameterCollectionIds;
    }

    /// <inheritdoc />
    public async Task Add(ParameterCollectionDto dto, string filePath)
    {
        this.InitializeFirst();
        await this._controller.EnterLockAsync();
        try
        {
            await Add_Source(dto, filePath);
        }
        finally
        {
            this._controller.ExitLock();
        }
    }
    private async Task Add_Source(ParameterCollectionDto dto, string filePath)
    {
        // ItemAdded is raised only after the repository Add completes; if Add throws, no event
        // fires. The file path is passed through unchanged.
        await _projectRepositoryService.ParameterRepository.Add(dto, filePath);
        this.RaiseEventItemAdded(dto);
    }

    /// <inheritdoc />
    public async Task Add(ParameterCollectionId collectionId, ParameterDto dto)
    {
        this.InitializeFirst();
        await this._controller.EnterLockAsync();
        try
        {
            await Add_Source(collectionId, dto);
        }
        finally
        {
            this._controller.ExitLock();
        }
    }
    private async Task Add_Source(ParameterCollectionId collectionId, ParameterDto dto)
    {
        var collection = await this._projectRepositoryService.ParameterRepository.Get(collectionId);
        // ToList builds a separate list, so the loaded collection's own list is left as it was;
        // the change is stored only by the Update call.
        var list = collection.Parameters.ToList();
        // No id check is made, so adding an entry whose id is already present leaves two entries
        // with that id.
        list.Add(dto);
        var newCollection = collection with { Parameters = list };
        await this._projectRepositoryService.ParameterRepository.Update(newCollection);
        this.RaiseEventEntryAdded(collectionId, dto);
    }

    /// <inheritdoc />
    public async Task Delete(ParameterCollectionId collectionId, ParameterId id)
    {
        this.InitializeFirst();
        await this._controller.EnterLockAsync();
        try
        {
            await Delete_Source(collectionId, id);
        }
        finally
        {
            this._controller.ExitLock();
        }
    }
    private async Task Delete_Source(ParameterCollectionId collectionId, ParameterId id)
    {
        var collection = await this._projectRepositoryService.ParameterRepository.Get(collectionId);
        var list = collection.Parameters.ToList();
        // RemoveAll drops every entry with that id. If none match, the unchanged list is still
        // written back and EntryDeleted still fires.
        list.RemoveAll(item => item.Id.Equals(id));
        var newCollection = collection with { Parameters = list };
        await this._projectRepositoryService.ParameterRepository.Update(newCollection);
        this.RaiseEventEntryDeleted(collectionId, id);
    }

    /// <inheritdoc />
    public async Task Delete(ParameterCollectionId id)
    {
        this.InitializeFirst();
        await this._controller.EnterLockAsync();
        try
        {
            await Delete_Source(id);
        }
        finally
        {
            this._controller.ExitLock();
        }
    }
    private async Task Delete_Source(ParameterCollectionId id)
    {
        // The repository delete completes before ItemDeleted is raised, and the event is skipped
        // if the delete throws.
        await this._projectRepositoryService.ParameterRepository.Delete(id);
        this.RaiseEventItemDeleted(id);
    }

    /// <inheritdoc />
    public async Task<bool> Update(ParameterCollectionDto dto)
    {
        this.InitializeFirst();
        await this._controller.EnterLockAsync();
        try
        {
            return await Update_Source(dto);
        }
        finally
        {
            this._controller.ExitLock();
        }
    }
    private async Task<bool> Update_Source(ParameterCollectionDto dto)
    {
        // Returns true whenever the repository update does not throw; this method has no path that
        // returns false.
        await this._projectRepositoryService.ParameterRepository.Update(dto);
        this.RaiseEventItemUpdated(dto);
        return true;
    }

    /// <inheritdoc />
    public async Task<bool> Update(ParameterCollectionId collectionId, ParameterDto dto)
    {
        this.InitializeFirst();
        await this._controller.EnterLockAsync();
        try
        {
            return await Update_Source(collectionId, dto);
        }
        finally
        {
            this._controller.ExitLock();
        }
    }
    private async Task<bool> Update_Source(ParameterCollectionId collectionId, ParameterDto dto)
    {
        var collection = await this._projectRepositoryService.ParameterRepository.Get(collectionId);
        var list = collection.Parameters.ToList();
        // Remove-then-append moves the updated entry to the end: entries A, B, C updated with a
        // new B become A, C, B. If the id was absent, the entry is simply appended and
        // EntryUpdated is still raised.
        list.RemoveAll(item => item.Id.Equals(dto.Id));
        list.Add(dto);
        var newCollection = collection with { Parameters = list };
        await this._projectRepositoryService.ParameterRepository.Update(newCollection);
        this.RaiseEventEntryUpdated(collectionId, dto);
        return true;
    }

    private void InitializeFirst()
    {
        // The null check skips the allocation once a controller exists. CompareExchange stores the
        // new controller only while the field is still null, so if two threads race, both may
        // construct one, but only the first stored is kept and used by both.
        if (this._controller == null)
        {
            System.Threading.Interlocked.CompareExchange(ref this._controller, new SynchronizeAsyncController(this), null);
        }
    }
}
