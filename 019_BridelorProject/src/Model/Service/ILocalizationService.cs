/*
 * Declares the async contract for localization entries grouped in collections, reached by
 * collection id plus an entry id or dto. Whole collections use the inherited IDtoService members.
 */
using Amarok.Events;
using System.Collections.Generic;
using System.Threading.Tasks;
using Calsavex.AppFactory;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Service
{
    public interface ILocalizationService : ISharedService, IDtoService<LocalizationCollectionDto, LocalizationCollectionId>
    {
        Task<LocalizationDto> Get(LocalizationCollectionId collectionId, LocalizationId id);
        Task<IReadOnlyCollection<LocalizationDto>> GetAllEntries(LocalizationCollectionId collectionId);
        Task Add(LocalizationCollectionId collectionId, LocalizationDto dto);
        /// <summary>
        /// Delete takes the dto itself rather than a LocalizationId.
        /// </summary>
        Task Delete(LocalizationCollectionId collectionId, LocalizationDto dto);
        Task<bool> Update(LocalizationCollectionId collectionId, LocalizationDto dto);
    }
}
