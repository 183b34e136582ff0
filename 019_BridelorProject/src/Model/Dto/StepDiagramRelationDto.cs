using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Dto;

/// <summary>
///     Object holding a relation between a <see cref="StepDto" /> and <see cref="LogicDiagramStepId" />.
/// </summary>
public sealed record StepDiagramRelationDto : IStorageDto
{
    /// <summary>
    ///     Creates new instance of type <see cref="StepDiagramRelationDto" /> with a new identifier.
    /// </summary>
    /// <param name="name">Displayable text of the step.</param>
    public StepDiagramRelationDto(string name)
    {
        Name = name;
        // Both identifiers are fresh and unrelated. Linking an existing step to its diagram step
        // means setting them through init.
        StepId = new StepId(Guid.NewGuid());
        DiagramStepId = new LogicDiagramStepId(Guid.NewGuid());
    }

    /// <inheritdoc />
    public IGuidBasedId Id => StepId;

    /// <summary>
    ///     A displayable text.
    /// </summary>
    public string Name { get; init; }

    /// <summary>
    ///     The identification of the step associated with <see cref="DiagramStepId" />.
    /// </summary>
    public StepId StepId { get; init; }

    /// <summary>
    ///     The identification of the step associated with <see cref="StepId" />.
    /// </summary>
    public LogicDiagramStepId DiagramStepId { get; init; }

    /// <summary>
    ///     Creates a shallow copy of <paramref name="original" />.
    /// </summary>
    /// <param name="original">The object to copy.</param>
    private StepDiagramRelationDto(StepDiagramRelationDto original)
    {
        // Used by `with`. It keeps both identifiers, and Id always equals StepId, so the relation
        // shares the step's identity.
        Name = original.Name;
        StepId = original.StepId;
        DiagramStepId = original.DiagramStepId;
    }
}
