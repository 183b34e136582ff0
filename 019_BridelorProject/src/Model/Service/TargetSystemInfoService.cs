/*
 * Manages target system info records by forwarding reads and writes to the target system info
 * repository reached through the injected repository service. Reads return the repository result
 * unchanged. Add, Delete and Update await the repository first and only then raise the matching
 * Amarok event, so an exception from storage means no event is raised.
 */
using System.Threading.Tasks;
using Amarok.Events;
using Calsavex.Aspects;
using Calsavex.Aspects.Metalama.Synchronize;
using Calsavex.Logging;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Storage;
using System.Collections.Generic;

namespace Bridelor.Project.Model.Service;

[Synchronize]
public class TargetSystemInfoService : ITargetSystemInfoService
{
    #region Eventing

    #region Item delete

    /// <summary>
    /// Raising sides of the three events; the public Event properties expose only subscription, so
    /// callers cannot raise them.
    /// </summary>
    private readonly EventSource<TargetSystemInfoId> _eventSourceItemDeleted = new();
    private readonly EventSource<TargetSystemInfoDto> _eventSourceItemAdded = new();
    public Event<TargetSystemInfoId> ItemDeleted => _eventSourceItemDeleted.Event;
    [ExitLockSynchronization]
    private void RaiseEventItemDeleted(TargetSystemInfoId arg)
    {
        _eventSourceItemDeleted.Invoke(arg);
    }

    #endregion
    #region Item Add

    public Event<TargetSystemInfoDto> ItemAdded => _eventSourceItemAdded.Event;

    [ExitLockSynchronization]
    private void RaiseEventItemAdded(TargetSystemInfoDto arg)
    {
        _eventSourceItemAdded.Invoke(arg);
    }
    #endregion

    #region Item updated
    private readonly EventSource<TargetSystemInfoDto> _eventSourceItemUpdated = new();
    public Event<TargetSystemInfoDto> ItemUpdated => _eventSourceItemUpdated.Event;

    [ExitLockSynchronization]
    private void RaiseEventItemUpdated(TargetSystemInfoDto arg)
    {
        _eventSourceItemUpdated.Invoke(arg);
    }

    #endregion

    #endregion

    private ILog _log = Log.Create<SynchronizeAttribute>();
    private readonly IProjectRepositoryService _projectRepositoryService;

    public TargetSystemInfoService(IProjectRepositoryService projectRepositoryService)
    {
        _projectRepositoryService = projectRepositoryService;
    }

    /// <summary>
    /// The answer comes entirely from the repository; this service keeps no copy of the records.
    /// </summary>
    public async Task<bool> Exists(TargetSystemInfoId id)
    {
        return await _projectRepositoryService.TargetSystemInfoRepository.Exists(id);
    }

    public async Task<TargetSystemInfoDto> Get(TargetSystemInfoId id)
    {
        return await _projectRepositoryService.TargetSystemInfoRepository.Get(id);
    }

    public async Task<IReadOnlyCollection<TargetSystemInfoDto>> GetAll()
    {
        return await _projectRepositoryService.TargetSystemInfoRepository.GetAll();
    }

    /// <summary>
    /// filePath goes straight to the repository; the ItemAdded event carries only the DTO.
    /// </summary>
    public async Task Add(TargetSystemInfoDto dto, string filePath)
    {
        await _projectRepositoryService.TargetSystemInfoRepository.Add(dto, filePath);
        RaiseEventItemAdded(dto);
    }

    /// <summary>
    /// Subscribers to ItemDeleted receive only the id passed in, raised after the repository delete
    /// returns.
    /// </summary>
    public async Task Delete(TargetSystemInfoId id)
    {
        await _projectRepositoryService.TargetSystemInfoRepository.Delete(id);
        RaiseEventItemDeleted(id);
    }

    public async Task<bool> Update(TargetSystemInfoDto dto)
    {
        await _projectRepositoryService.TargetSystemInfoRepository.Update(dto);
        RaiseEventItemUpdated(dto);
        // Always true; a failed update surfaces as the repository's exception and skips
        // ItemUpdated.
        return true;
    }
}
