/*
 * Declares the async contract for Cmz entries held inside collections. Entry operations take a
 * CmzCollectionId plus a CmzId or CmzDto, whole collections go through the inherited IDtoService
 * members, and the entry events pair the collection id with the payload.
 */
using Amarok.Events;
using System.Collections.Generic;
using System.Threading.Tasks;
using Calsavex.AppFactory;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Service
{
    public interface ICmzService : ISharedService, IDtoService<CmzCollectionDto, CmzCollectionId>
    {
        public Event<(CmzCollectionId, CmzId)> EntryDeleted { get; }
        public Event<(CmzCollectionId, CmzDto)> EntryAdded { get; }
        public Event<(CmzCollectionId, CmzDto)> EntryUpdated { get; }
        Task<CmzDto> Get(CmzCollectionId collectionId, CmzId id);
        Task<IReadOnlyCollection<CmzDto>> GetAll(CmzCollectionId collectionId);
        /// <summary>
        /// Ids come back as a HashSet, so duplicates are collapsed and membership checks are
        /// direct.
        /// </summary>
        Task<HashSet<CmzId>> GetAllIds(CmzCollectionId collectionId);
        Task Add(CmzCollectionId collectionId, CmzDto dto);
        Task Delete(CmzCollectionId collectionId, CmzId id);
        Task<bool> Update(CmzCollectionId collectionId, CmzDto dto);
    }
}
