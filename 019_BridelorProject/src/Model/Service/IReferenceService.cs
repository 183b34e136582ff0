/*
 * Declares the async contract for reference descriptions grouped in collections. Entries are
 * reached by collection id plus an id or dto, and whole collections use the inherited IDtoService
 * members.
 */
using Amarok.Events;
using System.Collections.Generic;
using System.Threading.Tasks;
using Calsavex.AppFactory;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;

namespace Bridelor.Project.Model.Service
{
    public interface IReferenceService : ISharedService, IDtoService<ReferenceDescriptionCollectionDto, ReferenceDescriptionCollectionId>
    {
        Task<ReferenceDescriptionDto> Get(ReferenceDescriptionCollectionId collectionId, ReferenceDescriptionId id);
        /// <summary>
        /// Returns an IReadOnlyList, so callers can index the entries and rely on their order.
        /// </summary>
        Task<IReadOnlyList<ReferenceDescriptionDto>> GetAllEntries(ReferenceDescriptionCollectionId collectionId);
        /// <summary>
        /// Exists checks by dto rather than by id, unlike the Exists overloads in the sibling
        /// services.
        /// </summary>
        Task<bool> Exists(ReferenceDescriptionCollectionId collectionId, ReferenceDescriptionDto dto);

        Task Add(ReferenceDescriptionCollectionId collectionId, ReferenceDescriptionDto dto);
        Task Delete(ReferenceDescriptionCollectionId collectionId, ReferenceDescriptionDto dto);
        /// <summary>
        /// DeleteAll needs only the collection id to cover all of its entries.
        /// </summary>
        Task DeleteAll(ReferenceDescriptionCollectionId collectionId);
        Task<bool> Update(ReferenceDescriptionCollectionId collectionId, ReferenceDescriptionDto dto);
    }
}
