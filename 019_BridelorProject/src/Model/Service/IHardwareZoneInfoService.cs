/*
 * Extends the generic dto contract for hardware zone info keyed by HardwareZoneId with two lookups
 * that return read-only collections of parameter and Cmz collection ids.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Calsavex.AppFactory;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Calsavex.Logging;

namespace Bridelor.Project.Model.Service
{
    public interface IHardwareZoneInfoService : ISharedService, IDtoService<HardwareZoneInfoDto, HardwareZoneId>
    {
        Task<IReadOnlyCollection<ParameterCollectionId>> GetAllParameterCollectionIds();
        Task<IReadOnlyCollection<CmzCollectionId>> GetAllCmzCollectionIds();
    }
}
