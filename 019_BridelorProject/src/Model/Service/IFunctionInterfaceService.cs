/*
 * Declares an internal async contract for function interfaces grouped into collections. Each entry
 * is reached by collection id plus entry id, and whole collections use the inherited IDtoService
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
    interface IFunctionInterfaceService : ISharedService, IDtoService<FunctionInterfaceCollectionDto, FunctionInterfaceCollectionId>
    {
        /// <summary>
        /// These entry events carry no collection id, so a subscriber gets only the entry id or
        /// dto.
        /// </summary>
        public Event<FunctionInterfaceId> EntryDeleted { get; }
        public Event<FunctionInterfaceDto> EntryAdded { get; }
        public Event<FunctionInterfaceDto> EntryUpdated { get; }
        Task<bool> Exists(FunctionInterfaceCollectionId collectionId,
            FunctionInterfaceId id);
        Task<FunctionInterfaceDto> Get(FunctionInterfaceCollectionId collectionId,
            FunctionInterfaceId id);
        Task<IReadOnlyCollection<FunctionInterfaceDto>> GetAll(FunctionInterfaceCollectionId collectionId);
        Task Add(FunctionInterfaceCollectionId collectionId, FunctionInterfaceDto dto);
        Task Delete(FunctionInterfaceCollectionId collectionId, FunctionInterfaceId id);
        /// <summary>
        /// DeleteAll takes only the collection id and covers every entry of that collection in one
        /// call.
        /// </summary>
        Task DeleteAll(FunctionInterfaceCollectionId collectionId);
        Task<bool> Update(FunctionInterfaceCollectionId collectionId, FunctionInterfaceDto dto);
    }
}
