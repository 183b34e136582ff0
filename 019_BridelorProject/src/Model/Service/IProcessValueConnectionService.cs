using Calsavex.AppFactory;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Service;

/// <summary>
/// Process value connection collections of the plants.
/// </summary>
public interface IProcessValueConnectionService : ISharedService, IDtoService<ProcessValueConnectionCollectionDto, ProcessValueConnectionCollectionId>
{
}
