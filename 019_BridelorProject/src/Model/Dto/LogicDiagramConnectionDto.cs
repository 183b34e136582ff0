using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;

namespace Bridelor.Project.Model.Dto;

public sealed record LogicDiagramConnectionDto : IStorageDto{
    public LogicDiagramConnectionDto(string name){
        Name = name;
        // Each construction makes a new Guid. `with` copies skip this constructor and keep the Id,
        // so they refer to the same connection.
        Id = new LogicDiagramConnectionId(Guid.NewGuid());
        SourceConnectorPosition = string.Empty;
        TargetConnectorPosition = string.Empty;
    }

    IGuidBasedId IDto.Id => Id;

    /// <summary>
    /// Every property has a public setter, so a connection instance shared by two diagram copies
    /// changes for both.
    /// </summary>
    public LogicDiagramConnectionId Id { get; set; }
    public string Name { get; set; }
    public DiagramConnectionType Type { get; set; }

    /// <summary>
    /// The start X position for full clarity for controlpoint offset of bezier, start connecting line and end connection line
    /// </summary>
    public double DiagramPositionX { get; set; }

    /// <summary>
    /// The start Y position for full clarity for controlpoint offset of bezier, start connecting line and end connection line
    /// </summary>
    public double DiagramPositionY { get; set; }

    /// <summary>
    /// The end X position for full clarity for controlpoint offset of bezier, start connecting line and end connection line
    /// </summary>
    public double DiagramBezierStartPointX { get; set; }

    /// <summary>
    /// The end Y position for full clarity for controlpoint offset of bezier, start connecting line and end connection line
    /// </summary>
    public double DiagramBezierStartPointY { get; set; }

    /// <summary>
    /// Source is here and target is always at position 0,0
    /// Size of X from source2...target of diagram
    /// </summary>
    public double DiagramBezierEndPointX { get; set; }

    /// <summary>
    /// Source is here and target is always at position 0,0
    /// Size of Y from source2...target of diagram
    /// </summary>
    public double DiagramBezierEndPointY { get; set; }
    
    /// <summary>
    /// PointA from BezierCurve
    /// </summary>
    public double DiagramStartPointX { get; set; }
    
    /// <summary>
    /// PointA from BezierCurve
    /// </summary>
    public double DiagramStartPointY { get; set; }
    
    /// <summary>
    /// PointD from BezierCurve
    /// </summary>
    public double DiagramEndPointX { get; set; }
    
    /// <summary>
    /// PointD from BezierCurve
    /// </summary>
    public double DiagramEndPointY { get; set; }
    
    /// <summary>
    /// Null while that end is not attached to a step. Both ends start out null after construction.
    /// </summary>
    public LogicDiagramStepId? Source { get; set; }
    public LogicDiagramStepId? Target { get; set; }
    /// <summary>
    /// Start as empty strings rather than null.
    /// </summary>
    public string SourceConnectorPosition { get; set; }
    public string TargetConnectorPosition { get; set; }
}
