/*
 * Holds the stored settings of one sequence: its name, description, note ids and a last-update
 * date kept as text. Most members are ids pointing at separately stored collections such as
 * parameters, steps, zones, interlocks and function instances. The constructor sets only the name,
 * a fresh random id, empty strings and an empty note list. Everything else is supplied through
 * init accessors.
 */
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Dto;

public sealed record SequenceInfoDto : IStorageDto
{
    public SequenceInfoDto(string name)
    {
        this.Name = name;
        this.Id = new SequenceId(Guid.NewGuid());
        this.LastUpdateDateAsString = string.Empty;
        this.Description = string.Empty;
        // Starts as an empty list rather than null, so readers can enumerate Notes on a new
        // sequence without a null check.
        this.Notes = new List<NotesId>();
    }

    IGuidBasedId IDto.Id => this.Id;

    public SequenceId Id { get; init; }
    public string LastUpdateDateAsString { get; init; }
    public string Name { get; init; }
    public string Description { get; init; }
    public IReadOnlyList<NotesId> Notes { get; init; }

    /// <summary>
    /// The constructor sets none of these collection ids, so each keeps its type's default value
    /// until it is assigned in an initializer or a with expression.
    /// </summary>
    public CmzCollectionId CmzCollectionId { get; init; }
    public ParameterCollectionId ParameterCollectionId { get; init; }
    public ParameterListCollectionId ParameterListCollectionId { get; init; }
    public ZoneOperandCollectionId ZoneOperandCollectionId { get; init; }
    public StepCollectionId StepCollectionId { get; init; }      
    public LogicDiagramId LogicDiagramId { get; init; }
    public FunctionInstanceCollectionId FunctionInstanceCollectionId { get; init; }
    public FunctionCompositionInstanceCollectionId FunctionCompositionInstanceCollectionId { get; init; }
    public ZoneInterlockCollectionId InterlockCollectionId { get; init; }
    public ZoneCollectionId ZoneCollectionId { get; init; }
    public GroupInfoCollectionId GroupCollectionId { get; init; }

    public bool InterlockStored { get; init; }
    public bool StepTimeMonitoringPersistent { get; init; }
    public bool IsExcluded { get; init; }

    /// <summary>
    /// The initializer runs before the constructor body, so a new sequence gets a buffer length of
    /// 16 unless an initializer sets another value.
    /// </summary>
    public int MonitoringBufferLength { get; init; } = 16;
    public bool SaveInterlockMessages { get; init; }
    public int StepTimeMonitoringDigits { get; init; }
}
