using Calsavex.AppFactory;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Service;

/// <summary>
/// Target system information of the project.
/// </summary>
public interface ITargetSystemInfoService : ISharedService, IDtoService<TargetSystemInfoDto, TargetSystemInfoId>
{
}
