/*
 * Holds one comment box of a logic diagram for storage, with its name, text content, position and
 * size; a new instance gets a fresh Guid-based id and empty content.
 */
using Bridelor.Project.Model.Ids;
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;

namespace Bridelor.Project.Model.Dto;

public sealed record LogicDiagramCommentDto : IStorageDto{
    public LogicDiagramCommentDto(string name){
        Name = name;
        // A with expression copies this Id rather than drawing a new Guid.
        Id = new LogicDiagramCommentId(Guid.NewGuid());
        Content = string.Empty;
    }
    IGuidBasedId IDto.Id => Id;

    public LogicDiagramCommentId Id { get; init; }
    public string Name { get; init; }
    public string Content { get; init; }
    public double DiagramPositionX { get; init; }
    public double DiagramPositionY { get; init; }
    public double SizeX { get; init; }
    public double SizeY { get; init; }
    
}
