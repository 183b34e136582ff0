using Calsavex.Shared.Dto;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Dto;

/// <summary>
///     Represents a logical grouping of <see cref="StepDto" /> objects.
/// </summary>
public sealed record StepCollectionDto : IStorageDto
{
    /// <summary>
    ///     Explicitly implemented member.
    /// </summary>
    Calsavex.Shared.Id.IGuidBasedId IDto.Id => Id;

    /// <summary>
    ///     Creates new instance of type <see cref="StepCollectionDto" /> with a new identifier.
    /// </summary>
    /// <param name="name">Displayable text of the step.</param>
    public StepCollectionDto(string name)
    {
        // Every new collection gets its own identifier. Copies made through `with` keep it.
        Name = name;
        Id = new StepCollectionId(Guid.NewGuid());
        Description = string.Empty;

        Steps = new List<StepDto>();

        DiagramRelations = new List<StepDiagramRelationDto>();
    }

    /// <summary>
    ///     Creates a shallow copy of <paramref name="other" />.
    /// </summary>
    /// <param name="other">The object to copy.</param>
    protected StepCollectionDto(StepCollectionDto other)
    {
        // Used by `with` expressions. The copy keeps the same Id, so it stands for the same
        // collection.
        Name = other.Name;
        Id = other.Id;
        Description = other.Description;

        // New lists, so a copy never shares a list instance with its source, though the StepDto
        // elements are shared. Record equality compares these lists by reference.
        Steps = new List<StepDto>(other.Steps);

        DiagramRelations = new List<StepDiagramRelationDto>(other.DiagramRelations);
    }

    /// <inheritdoc cref="StepCollectionId" />
    public StepCollectionId Id { get; init; }

    /// <summary>
    ///     Displayable text of the collection.
    /// </summary>
    public string Name { get; init; }

    /// <summary>
    ///     General notes and comments about the collection.
    /// </summary>
    public string Description { get; init; }

    /// <summary>
    ///     Collection of steps, this is the responsible of each member of the collection.
    /// </summary>
    public IReadOnlyList<StepDto> Steps { get; init; }

    /// <summary>
    ///     Collection of <see cref="StepDiagramRelationDto" /> members, this is the responsible of each member of the
    ///     collection.
    /// </summary>
    public IReadOnlyList<StepDiagramRelationDto> DiagramRelations { get; init; }
}
