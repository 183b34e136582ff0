/*
 * Implements the shared half of a DTO service by forwarding reads and writes to the repository a
 * subclass supplies through GetRepository. It announces each completed Add, Delete and Update
 * through its own event. Each write awaits the repository first, so if the repository throws, no
 * event fires.
 */
using Calsavex.Shared.Id;
namespace Bridelor.Project.Model.Service;

using Amarok.Events;
using Calsavex.Aspects.Metalama.Synchronize;
using Calsavex.Shared.Dto;
using Calsavex.Shared.Storage;

using System.Collections.Generic;
using System.Threading.Tasks;

public abstract class DtoServiceBase<TDto, ID> : IDtoService<TDto, ID>
    where TDto:IStorageDto
    where ID:IGuidBasedId
{
    /// <summary>
    /// Called anew for every operation; no repository is cached here.
    /// </summary>
    protected abstract IRepository<TDto> GetRepository();
    
    /// <summary>
    /// A deletion carries only the id, while add and update carry the whole DTO.
    /// </summary>
    private readonly EventSource<ID> _eventSourceItemDeleted=new EventSource<ID>();
    public Event<ID> ItemDeleted => _eventSourceItemDeleted.Event;
    [ExitLockSynchronization]
    private void RaiseEventItemDeleted(ID arg)=> _eventSourceItemDeleted.Invoke(arg);
    
    private readonly EventSource<TDto> _eventSourceItemAdded=new EventSource<TDto>();
    public Event<TDto> ItemAdded => _eventSourceItemAdded.Event;
    [ExitLockSynchronization]
    private void RaiseEventItemAdded(TDto arg)=> _eventSourceItemAdded.Invoke(arg);
    
    private readonly EventSource<TDto> _eventSourceItemUpdated=new EventSource<TDto>();
    public Event<TDto> ItemUpdated => _eventSourceItemUpdated.Event;
    [ExitLockSynchronization]
    private void RaiseEventItemUpdated(TDto arg)=> _eventSourceItemUpdated.Invoke(arg);
    
    public async Task<bool> Exists(ID id)
        => await GetRepository().Exists(id);

    public async Task<TDto> Get(ID id)
        => await GetRepository().Get(id);

    public async Task<IReadOnlyCollection<TDto>> GetAll()
        => await GetRepository().GetAll();

    /// <summary>
    /// filePath goes straight to the repository and is not kept. ItemAdded subscribers get the same
    /// dto instance that was passed in.
    /// </summary>
    public async Task Add(TDto dto, string filePath)
    {
        await GetRepository().Add(dto, filePath);

        RaiseEventItemAdded(dto);
    }

    public async Task Delete(ID id)
    {
        await GetRepository().Delete(id);

        RaiseEventItemDeleted(id);
    }

    /// <summary>
    /// The result is true whenever the repository call completes; a failure surfaces as an
    /// exception instead.
    /// </summary>
    public async Task<bool> Update(TDto dto)
    {
        await GetRepository().Update(dto);

        RaiseEventItemUpdated(dto);
        
        return true;
    }
}
