/*
 * Declares async reads and edits of zones in ZoneCollectionDto collections, plus events for
 * deletes, adds and updates.
 */
using Amarok.Events;
using Calsavex.AppFactory;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Service;

public interface IZoneService : ISharedService, IDtoService<ZoneCollectionDto, ZoneCollectionId>
{
    /// <summary>
    /// Unlike the IStepService events, these carry no collection id, so a handler sees only the
    /// zone id or DTO.
    /// </summary>
    Event<ZoneId> EntryDeleted{ get; }
    Event<ZoneDto> EntryAdded{ get; }
    Event<ZoneDto> EntryUpdated{ get; }
    Task<bool> Exists(ZoneCollectionId collectionId, ZoneId id);
    Task<ZoneDto> Get(ZoneCollectionId collectionId, ZoneId id);
    Task<IReadOnlyCollection<ZoneDto>> GetAll(ZoneCollectionId collectionId);
    Task Add(ZoneCollectionId collectionId, ZoneDto dto);
    Task Delete(ZoneCollectionId collectionId, ZoneId id);
    Task DeleteAll(ZoneCollectionId collectionId);
    Task<bool> Update(ZoneCollectionId collectionId, ZoneDto dto);
}
