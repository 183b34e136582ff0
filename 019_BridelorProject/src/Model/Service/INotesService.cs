using Calsavex.AppFactory;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Service;

/// <summary>
/// Notes of the sequences and libraries, keyed by notes id.
/// </summary>
public interface INotesService : ISharedService, IDtoService<NotesDto, NotesId>
{
}
