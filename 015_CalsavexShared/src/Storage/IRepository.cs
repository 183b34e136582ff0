/*
 * Asynchronous store of data objects keyed by GUID-based ids, which announces additions, updates
 * and deletions through events. Deletion events carry only the id. Each repository names the
 * storage type and subtype it handles.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Amarok.Events;
using Calsavex.Shared.Id;

namespace Calsavex.Shared.Storage;

public interface IRepository<TDto>
{
    Event<IGuidBasedId> ItemDeleted { get; }

    Event<TDto> ItemAdded { get; }

    Event<TDto> ItemUpdated { get; }

    ItemStorageTypeId SupportedItemStorageType { get; }

    ItemStorageSubTypeId SupportedItemStorageSubType { get; }

    Task<bool> Exists(IGuidBasedId id);

    Task Update(TDto dto);

    Task Add(TDto dto, string filePath);

    Task Delete(IGuidBasedId id);

    Task<TDto?> Get(IGuidBasedId id);

    Task<IReadOnlyCollection<TDto>> GetAll();
}
