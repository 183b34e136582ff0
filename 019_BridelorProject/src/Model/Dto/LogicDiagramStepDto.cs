/*
 * Stores one step of a logic diagram as a storable record: its own id, the step it stands for, its
 * texts, and its position and size on the diagram. The constructor sets fresh random ids, so two
 * steps created with the same name are still distinct.
 */
using Calsavex.Shared.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using System.Diagnostics;

namespace Bridelor.Project.Model.Dto;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public sealed record LogicDiagramStepDto
    : IStorageDto
{
    string DebuggerDisplay => $"{StepType}({Id}) [{Name}]";
    
    public LogicDiagramStepDto(string name)
    {
        Name = name;
        Id = new LogicDiagramStepId(Guid.NewGuid());
        // StepId gets its own Guid, separate from Id. MappedStepId is not set here.
        StepId = new StepId(Guid.NewGuid());
        Description = string.Empty;
        HmiDisplayText = string.Empty;
        Geometry = string.Empty;
        IsEoc = false;
        // New steps start at 100 by 20. Position and lane stay at zero.
        SizeX = 100.0;
        SizeY = 20.0;
    }

    Calsavex.Shared.Id.IGuidBasedId IDto.Id => Id;
    
    public LogicDiagramStepId Id { get; set; } 
    public StepId StepId { get; set; } 
    public StepId MappedStepId { get; set; }

    public StepType StepType { get; set; } 

    public string Name { get; set; }
    public bool IsEoc { get; set; } 
    public string Description { get; set; } 
    public string HmiDisplayText { get; set; } 
    public string Geometry { get; set; }

    // diagram parameters
    public double DiagramPositionX { get; set; }
    public double DiagramPositionY { get; set; }
    public double SizeX { get; set; }
    public double SizeY { get; set; } 
    public int Lane { get; set; }
}
