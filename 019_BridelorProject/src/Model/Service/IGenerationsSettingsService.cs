using Calsavex.AppFactory;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Service;

/// <summary>
/// Code generation settings of the project.
/// </summary>
public interface IGenerationsSettingsService : ISharedService, IDtoService<GenerationSettingsDto, GenerationSettingsId>
{
}
