/*
 * Declares an internal async contract for function composition instances grouped into collections,
 * since the interface has no access modifier. Whole collections go through the inherited
 * IDtoService members, and the overloads here reach one entry by collection id plus entry id. Its
 * entry events carry only the entry id or dto, without the collection id, so a subscriber cannot
 * read from the payload which collection changed.
 */
using Amarok.Events;
using System;
using System.Threading.Tasks;
using Calsavex.AppFactory;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using System.Collections.Generic;

namespace Bridelor.Project.Model.Service {
    interface IFunctionCompositionInstanceService : ISharedService, IDtoService<FunctionCompositionInstanceCollectionDto, FunctionCompositionInstanceCollectionId>
    {
        public Event<FunctionCompositionInstanceId> EntryDeleted { get; }
        public Event<FunctionCompositionInstanceDto> EntryAdded { get; }
        public Event<FunctionCompositionInstanceDto> EntryUpdated { get; }
        Task<bool> Exists(FunctionCompositionInstanceCollectionId collectionId,
            FunctionCompositionInstanceId id);
        Task<FunctionCompositionInstanceDto> Get(FunctionCompositionInstanceCollectionId collectionId,
            FunctionCompositionInstanceId id);
        Task<IReadOnlyCollection<FunctionCompositionInstanceDto>> GetAll(FunctionCompositionInstanceCollectionId collectionId);
        Task Add(FunctionCompositionInstanceCollectionId collectionId, FunctionCompositionInstanceDto dto);
        Task Delete(FunctionCompositionInstanceCollectionId collectionId, FunctionCompositionInstanceId id);
        /// <summary>
        /// Takes only the collection id, so a caller can target every entry of one collection in
        /// one call rather than one Delete per entry id.
        /// </summary>
        Task DeleteAll(FunctionCompositionInstanceCollectionId collectionId);
        Task<bool> Update(FunctionCompositionInstanceCollectionId collectionId, FunctionCompositionInstanceDto dto);
    }
}
