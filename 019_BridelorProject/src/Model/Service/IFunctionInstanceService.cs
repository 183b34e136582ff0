/*
 * Declares the async contract for function instances grouped into collections. Unlike the sibling
 * services it does not extend IDtoService, so collection-level Get, Add and Delete sit here
 * directly beside the entry overloads. Item events carry only the entry id or dto, and a separate
 * CollectionDeleted event reports a whole collection by id.
 */
using Amarok.Events;
using System;
using System.Threading.Tasks;
using Calsavex.AppFactory;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using System.Collections.Generic;

namespace Bridelor.Project.Model.Service
{
    public interface IFunctionInstanceService : ISharedService
    {
        public Event<FunctionInstanceId> ItemDeleted { get; }
        public Event<FunctionInstanceDto> ItemAdded { get; }
        public Event<FunctionInstanceDto> ItemUpdated { get; }
        public Event<FunctionInstanceCollectionId> CollectionDeleted { get; }
        Task<FunctionInstanceCollectionDto> Get(FunctionInstanceCollectionId collectionId);
        Task<FunctionInstanceDto> Get(FunctionInstanceCollectionId collectionId, FunctionInstanceId id);
        Task<IReadOnlyCollection<FunctionInstanceDto>> GetAll(FunctionInstanceCollectionId collectionId);
        Task Add(FunctionInstanceCollectionId collectionId, FunctionInstanceDto dto);
        Task Add(FunctionInstanceCollectionDto collection, string filePath);
        Task Delete(FunctionInstanceCollectionId collectionId, FunctionInstanceId id);
        Task Delete(FunctionInstanceCollectionId collectionId);
        /// <summary>
        /// Adds a flag naming whether connections are included when the entry is deleted, alongside
        /// the two-argument Delete that has no such flag.
        /// </summary>
        Task Delete(FunctionInstanceCollectionId collectionId, FunctionInstanceId id, bool includeConnections);
        Task<bool> Update(FunctionInstanceCollectionId collectionId, FunctionInstanceDto dto);
    }
}
