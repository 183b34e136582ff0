/*
 * Declares async reads and edits of zone operands held in ZoneOperandCollectionDto collections,
 * with no change events.
 */
using Calsavex.AppFactory;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Service;
public interface IZoneOperandService : ISharedService, IDtoService<ZoneOperandCollectionDto, ZoneOperandCollectionId>
{
    Task<ZoneOperandDto> Get(ZoneOperandCollectionId collectionId, ZoneOperandId id);
    Task<IReadOnlyCollection<ZoneOperandDto>> GetAll(ZoneOperandCollectionId collectionId); 
    Task Add(ZoneOperandCollectionId collectionId, ZoneOperandDto dto);
    Task Delete(ZoneOperandCollectionId collectionId, ZoneOperandDto dto);
    Task DeleteAll(ZoneOperandCollectionId zoneOperandCollectionId);
    Task<bool> Update(ZoneOperandCollectionId collectionId, ZoneOperandDto dto);
    /// <summary>
    /// This overload of Update takes a whole collection DTO instead of one entry, and both
    /// overloads return Task&lt;bool&gt;. A call passing a ZoneOperandDto picks the overload above.
    /// </summary>
    Task<bool> Update(ZoneOperandCollectionId collectionId, ZoneOperandCollectionDto collection);
}
