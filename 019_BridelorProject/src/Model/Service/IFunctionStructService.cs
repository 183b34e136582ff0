/*
 * Declares an internal async contract for function structs grouped into collections. Entries are
 * reached by collection id plus entry id, and whole collections use the inherited IDtoService
 * members.
 */
using Amarok.Events;
using System.Threading.Tasks;
using Calsavex.AppFactory;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using System.Collections.Generic;

namespace Bridelor.Project.Model.Service {
    interface IFunctionStructService : ISharedService, IDtoService<FunctionStructCollectionDto, FunctionStructCollectionId>
    {
        /// <summary>
        /// The entry events carry only the id or dto, without the owning collection id.
        /// </summary>
        public Event<FunctionStructId> EntryDeleted { get; }
        public Event<FunctionStructDto> EntryAdded { get; }
        public Event<FunctionStructDto> EntryUpdated { get; }
        Task<bool> Exists(FunctionStructCollectionId collectionId,
            FunctionStructId id);
        Task<FunctionStructDto> Get(FunctionStructCollectionId collectionId,
            FunctionStructId id);
        Task<IReadOnlyCollection<FunctionStructDto>> GetAll(FunctionStructCollectionId collectionId);
        Task Add(FunctionStructCollectionId collectionId, FunctionStructDto dto);
        Task Delete(FunctionStructCollectionId collectionId, FunctionStructId id);
        /// <summary>
        /// DeleteAll targets all entries of one collection from its id alone.
        /// </summary>
        Task DeleteAll(FunctionStructCollectionId collectionId);
        Task<bool> Update(FunctionStructCollectionId collectionId, FunctionStructDto dto);
    }
}
