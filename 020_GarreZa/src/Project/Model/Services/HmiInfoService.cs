/*
 * Reads and writes stored HMI info records through the project repository and announces each add,
 * delete and update through an event. Every write awaits the repository first and raises its event
 * only afterwards. Subscribers therefore hear of a change only after the repository call has
 * completed, and a repository call that throws raises no event.
 */
using Amarok.Events;

using Calsavex.AppFactory;
using Calsavex.Aspects.Metalama.Synchronize;

using Bridelor.Project.Model.StorageMapper;

using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Storage;

namespace GarreZa.Project.Model.Services;

internal sealed class HmiInfoService : IHmiInfoService, ISharedService
{
    private readonly IProjectRepositoryService _projectRepositoryService;

    public Event<HmiInfoId> ItemDeleted => _eventSourceItemDeleted.Event;

    [ExitLockSynchronization]
    public void RaiseEventItemDeleted(HmiInfoId arg)
    {
        _eventSourceItemDeleted.Invoke(arg);
    }

    public Event<HmiInfoDto> ItemAdded => _eventSourceItemAdded.Event;

    [ExitLockSynchronization]
    public void RaiseEventItemAdded(HmiInfoDto arg)
    {
        _eventSourceItemAdded.Invoke(arg);
    }

    public Event<HmiInfoDto> ItemUpdated => _eventSourceItemUpdated.Event;

    [ExitLockSynchronization]
    public void RaiseEventItemUpdated(HmiInfoDto arg)
    {
        _eventSourceItemUpdated.Invoke(arg);
    }

    /// <summary>
    /// Event sources behind the ItemDeleted, ItemAdded and ItemUpdated properties. Subscribers
    /// attach through those properties, and the Raise methods invoke these sources.
    /// </summary>
    public EventSource<HmiInfoId> _eventSourceItemDeleted = new EventSource<HmiInfoId>();
    public EventSource<HmiInfoDto> _eventSourceItemAdded = new EventSource<HmiInfoDto>();
    public EventSource<HmiInfoDto> _eventSourceItemUpdated = new EventSource<HmiInfoDto>();

    public HmiInfoService(IProjectRepositoryService projectRepositoryService)
    {
        _projectRepositoryService = projectRepositoryService;
    }

    public async Task<HmiInfoDto> Get(HmiInfoId id)
    {
        return await _projectRepositoryService.HmiInfoRepository.Get(id);
    }

    public async Task<IReadOnlyCollection<HmiInfoDto>> GetAll()
    {
        return await _projectRepositoryService.HmiInfoRepository.GetAll();
    }

    public async Task Add(HmiInfoDto dto, string filePath)
    {
        await _projectRepositoryService.HmiInfoRepository.Add(dto, filePath);

        RaiseEventItemAdded(dto);
    }

    public async Task Delete(HmiInfoId id)
    {
        await _projectRepositoryService.HmiInfoRepository.Delete(id);

        RaiseEventItemDeleted(id);
    }

    /// <summary>
    /// Reports true whenever the repository update completes. A failure surfaces as an exception
    /// from the awaited call, not as false.
    /// </summary>
    public async Task<bool> Update(HmiInfoDto dto)
    {
        await _projectRepositoryService.HmiInfoRepository.Update(dto);

        RaiseEventItemUpdated(dto);

        return true;
    }
}
