/*
 * Holds a stored logic diagram as one record, with its id, name, description, a layout string and
 * the lists of step, connection and comment records it contains. A new diagram gets a fresh
 * Guid-based id and empty strings and lists.
 */
using Bridelor.Project.Model.Ids;
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;

namespace Bridelor.Project.Model.Dto;

public sealed record LogicDiagramDto : IStorageDto
{
    public LogicDiagramDto(string name){
        Name = name;
        Id = new LogicDiagramId(Guid.NewGuid());
        Description = string.Empty;
        Steps = new List<LogicDiagramStepDto>();
        Connections = new List<LogicDiagramConnectionDto>();
        Comments = new List<LogicDiagramCommentDto>();
        ComponentSpecificLayout = string.Empty;
    }
    /// <summary>
    /// A with expression runs this instead of the public constructor, so the copy keeps the same Id
    /// and gets new list instances holding the same entries.
    /// </summary>
    protected LogicDiagramDto(LogicDiagramDto other){
        Name = other.Name;
        Id = other.Id;
        Description = other.Description;
        Steps = new List<LogicDiagramStepDto>(other.Steps);
        Connections = new List<LogicDiagramConnectionDto>(other.Connections);
        Comments = new List<LogicDiagramCommentDto>(other.Comments);
        ComponentSpecificLayout = other.ComponentSpecificLayout;
    }
    IGuidBasedId IDto.Id => Id;
    
    public LogicDiagramId Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public IReadOnlyList<LogicDiagramStepDto> Steps { get; set; }
    public IReadOnlyList<LogicDiagramConnectionDto> Connections { get; set; }
    public IReadOnlyList<LogicDiagramCommentDto> Comments { get; set; }
    public string ComponentSpecificLayout { get; set; }

}
