/*
 * Declares the async contract for parameter lists grouped in collections. Entry operations take a
 * collection id plus an id or dto, and whole collections use the inherited IDtoService members.
 */
using Amarok.Events;
using System.Collections.Generic;
using System.Threading.Tasks;
using Calsavex.AppFactory;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Service
{
    public interface IParameterListService : ISharedService, IDtoService<ParameterListCollectionDto, ParameterListCollectionId>
    {
        Task<ParameterListDto> Get(ParameterListCollectionId collectionId, ParameterListId id);
        Task<IReadOnlyCollection<ParameterListDto>> GetAllEntries(ParameterListCollectionId collectionId);
        /// <summary>
        /// A HashSet of ids, which collapses duplicates and gives direct membership checks.
        /// </summary>
        Task<HashSet<ParameterListId>> GetAllIds(ParameterListCollectionId collectionId);
        Task Add(ParameterListCollectionId collectionId, ParameterListDto dto);
        Task Delete(ParameterListCollectionId collectionId, ParameterListDto dto);
        Task<bool> Update(ParameterListCollectionId collectionId, ParameterListDto dto);
        /// <summary>
        /// Takes the same collection dto type as the inherited Update, so two collection-level
        /// update members exist side by side.
        /// </summary>
        Task<bool> UpdateCollection(ParameterListCollectionDto collection);
    }
}
