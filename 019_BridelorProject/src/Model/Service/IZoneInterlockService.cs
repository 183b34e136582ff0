/*
 * Declares async reads and edits of zone interlocks grouped in ZoneInterlockCollectionDto
 * collections, and exposes no change events.
 */
using Calsavex.AppFactory;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Service;
public interface IZoneInterlockService : ISharedService, IDtoService<ZoneInterlockCollectionDto, ZoneInterlockCollectionId>
{
    /// <summary>
    /// Entries are looked up by ZoneId, not by an id type of their own.
    /// </summary>
    Task<ZoneInterlockDto> Get(ZoneInterlockCollectionId collectionId, ZoneId id);
    Task<IReadOnlyList<ZoneInterlockDto>> GetAllEntries(ZoneInterlockCollectionId collectionId);
    Task Add(ZoneInterlockCollectionId collectionId, ZoneInterlockDto dto);
    Task Delete(ZoneInterlockCollectionId collectionId, ZoneInterlockDto dto);
    Task DeleteAll(ZoneInterlockCollectionId collectionId);
    Task<bool> Update(ZoneInterlockCollectionId collectionId, ZoneInterlockDto dto);
}
