/*
 * Declares the async contract for plant info dtos keyed by PlantId, with no nested entry
 * overloads.
 */
using Amarok.Events;
using System.Collections.Generic;
using System.Threading.Tasks;
using Calsavex.AppFactory;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;

namespace Bridelor.Project.Model.Service
{
    public interface IPlantInfoService : ISharedService, IDtoService<PlantInfoDto, PlantId>
    {
        /// <summary>
        /// These repeat the inherited members with PlantInfoDto and PlantId filled in, and one
        /// public implementation satisfies both.
        /// </summary>
        Task<PlantInfoDto> Get(PlantId id);
        Task<IReadOnlyCollection<PlantInfoDto>> GetAll();
        Task Add(PlantInfoDto dto, string filePath);
        Task Delete(PlantId id);
        Task<bool> Update(PlantInfoDto dto);
    }
}
