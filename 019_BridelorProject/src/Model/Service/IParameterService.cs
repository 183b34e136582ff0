/*
 * Declares the async contract for parameters grouped in collections. Entries are reached by
 * collection id plus ParameterId, and whole collections use the inherited IDtoService members.
 */
using Amarok.Events;
using System.Collections.Generic;
using System.Threading.Tasks;
using Calsavex.AppFactory;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Service
{
    public interface IParameterService : ISharedService, IDtoService<ParameterCollectionDto, ParameterCollectionId>
    {
        /// <summary>
        /// Each entry event pairs the collection id with either the deleted id or the added or
        /// updated dto, so subscribers can tell which collection changed.
        /// </summary>
        public Event<(ParameterCollectionId, ParameterId)> EntryDeleted { get; }
        public Event<(ParameterCollectionId, ParameterDto)> EntryAdded { get; }
        public Event<(ParameterCollectionId, ParameterDto)> EntryUpdated { get; }
        Task<bool> Exists(ParameterCollectionId collectionId, ParameterId id);
        Task<ParameterDto> Get(ParameterCollectionId collectionId, ParameterId id);
        Task<IReadOnlyCollection<ParameterDto>> GetAllEntries(ParameterCollectionId collectionId);
        Task<HashSet<ParameterId>> GetAllIds(ParameterCollectionId collectionId);
        /// <summary>
        /// Two overloads accept either a ParameterCollectionId or a CmzCollectionId and return an
        /// ordered IReadOnlyList, unlike the IReadOnlyCollection from GetAllEntries.
        /// </summary>
        Task<IReadOnlyList<ParameterDto>> GetAllIncludingFromParents(ParameterCollectionId collectionId);
        Task<IReadOnlyList<ParameterDto>> GetAllIncludingFromParents(CmzCollectionId collectionId);
        Task Add(ParameterCollectionId collectionId, ParameterDto dto);
        Task Delete(ParameterCollectionId collectionId, ParameterId Id);
        Task<bool> Update(ParameterCollectionId collectionId, ParameterDto dto);
    }
}
