/*
 * Declares an internal async contract for function compositions grouped into collections, reached
 * by collection id plus entry id, with whole collections handled through the inherited IDtoService
 * members. The entry events carry only the entry id or dto, not the collection id.
 */
using Amarok.Events;
using System.Threading.Tasks;
using Calsavex.AppFactory;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using System.Collections.Generic;

namespace Bridelor.Project.Model.Service {
    interface IFunctionCompositionService : ISharedService, IDtoService<FunctionCompositionCollectionDto, FunctionCompositionCollectionId>
    {
        public Event<FunctionCompositionId> EntryDeleted { get; }
        public Event<FunctionCompositionDto> EntryAdded { get; }
        public Event<FunctionCompositionDto> EntryUpdated { get; }
        /// <summary>
        /// This overload adds the collection id to the inherited Exists(id), so an entry is checked
        /// within one named collection.
        /// </summary>
        Task<bool> Exists(FunctionCompositionCollectionId collectionId,
            FunctionCompositionId id);
        Task<FunctionCompositionDto> Get(FunctionCompositionCollectionId collectionId,
            FunctionCompositionId id);
        Task<IReadOnlyCollection<FunctionCompositionDto>> GetAll(FunctionCompositionCollectionId collectionId);
        Task Add(FunctionCompositionCollectionId collectionId, FunctionCompositionDto dto);
        Task Delete(FunctionCompositionCollectionId collectionId, FunctionCompositionId id);
        Task DeleteAll(FunctionCompositionCollectionId collectionId);
        Task<bool> Update(FunctionCompositionCollectionId collectionId, FunctionCompositionDto dto);
    }
}
