/*
 * Declares an internal async contract for function library info dtos keyed by FunctionLibraryId,
 * with no nested entry overloads.
 */
using Amarok.Events;
using System.Threading.Tasks;
using Calsavex.AppFactory;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using System.Collections.Generic;

namespace Bridelor.Project.Model.Service {
    interface IFunctionLibraryInfoService : ISharedService, IDtoService<FunctionLibraryInfoDto, FunctionLibraryId>
    {
        /// <summary>
        /// These repeat the inherited members with the concrete types filled in, and one public
        /// method on an implementing class satisfies both declarations.
        /// </summary>
        Task<FunctionLibraryInfoDto> Get(FunctionLibraryId id);
        Task<IReadOnlyCollection<FunctionLibraryInfoDto>> GetAll();
        Task Add(FunctionLibraryInfoDto dto, string filePath);
        Task Delete(FunctionLibraryId id);
        Task<bool> Update(FunctionLibraryInfoDto dto);
    }
}
