using Calsavex.AppFactory;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Service;

/// <summary>
/// Logic diagrams of the sequences, keyed by diagram id.
/// </summary>
public interface ILogicDiagramService : ISharedService, IDtoService<LogicDiagramDto, LogicDiagramId>
{
}
