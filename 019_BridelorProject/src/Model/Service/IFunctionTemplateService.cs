/*
 * Declares an internal async contract for function templates grouped into collections. Entry
 * overloads add a collection id to the inherited per-collection members.
 */
using Amarok.Events;
using System.Threading.Tasks;
using Calsavex.AppFactory;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using System.Collections.Generic;

namespace Bridelor.Project.Model.Service {
    interface IFunctionTemplateService : ISharedService, IDtoService<FunctionTemplateCollectionDto, FunctionTemplateCollectionId>
    {
        /// <summary>
        /// The entry events omit the collection id, unlike the Cmz and parameter services, whose
        /// events pair it with the payload.
        /// </summary>
        public Event<FunctionTemplateId> EntryDeleted { get; }
        public Event<FunctionTemplateDto> EntryAdded { get; }
        public Event<FunctionTemplateDto> EntryUpdated { get; }
        /// <summary>
        /// Exists, Get and Delete each need both ids, because an entry id is looked up inside one
        /// collection.
        /// </summary>
        Task<bool> Exists(FunctionTemplateCollectionId collectionId,
            FunctionTemplateId id);
        Task<FunctionTemplateDto> Get(FunctionTemplateCollectionId collectionId,
            FunctionTemplateId id);
        Task<IReadOnlyCollection<FunctionTemplateDto>> GetAll(FunctionTemplateCollectionId collectionId);
        Task Add(FunctionTemplateCollectionId collectionId, FunctionTemplateDto dto);
        Task Delete(FunctionTemplateCollectionId collectionId, FunctionTemplateId id);
        Task DeleteAll(FunctionTemplateCollectionId collectionId);
        Task<bool> Update(FunctionTemplateCollectionId collectionId, FunctionTemplateDto dto);
    }
}
