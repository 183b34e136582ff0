using Calsavex.Shared.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Dto;

/// <summary>
///     Data describing each <see cref="StepDto" />.
/// </summary>
public sealed record StepDto : IStorageDto
{
    /// <summary>
    ///     Explicitly implemented member.
    /// </summary>
    Calsavex.Shared.Id.IGuidBasedId IDto.Id => Id;

    /// <inheritdoc cref="StepType" />
    /// <remarks>
    ///     This is actually a computed value based on <see cref="SpecificInfo" />.
    /// </remarks>
    public StepType StepType => SpecificInfo.StepType;

    /// <inheritdoc cref="SystemStepType" />
    /// <remarks>
    ///     This is actually a computed value based on <see cref="SpecificInfo" />.
    /// </remarks>
    public SystemStepType SystemStepType => SpecificInfo.SystemStepType;

    /// <summary>
    ///     Creates new instance of type <see cref="StepDto" /> with a new identifier.
    /// </summary>
    /// <param name="name">Displayable text of the step.</param>
    public StepDto(string name)
    {
        Name = name;
        Id = new StepId(Guid.NewGuid());
        Description = string.Empty;

        HmiDisplayText = string.Empty;
        // Default timeout is 1000 * 60 * 5 = 300000 ms (five minutes). The additional margin below
        // is 5000 ms.
        PlcStepTimeoutMs = 1000 * 60 * 5;
        PlcStepTimeoutAdditionalMs = 5000;
        // Index, Group, PlcStepTimeoutDisable, IsStartShape and ShowIndication are left at their
        // default values.
        PlcEndOfCycle = false;

        // Must follow the Id assignment, since SpecificInfo is built with this step's Id. StepType
        // and SystemStepType are read from it, so changing the type means replacing SpecificInfo.
        SpecificInfo = new StepSpecificInfoDto(Id, StepType.Step);
    }

    /// <inheritdoc cref="StepId" />
    public StepId Id { get; init; }

    /// <inheritdoc cref="Index" />
    public int Index { get; init; }

    /// <inheritdoc cref="Name" />
    public string Name { get; init; }

    /// <inheritdoc cref="Description" />
    public string Description { get; init; }

    /// <inheritdoc cref="GroupInfoId" />
    public GroupInfoId Group { get; init; }

    /// <inheritdoc cref="HmiDisplayText" />
    public string HmiDisplayText { get; init; }

    /// <inheritdoc cref="PlcStepTimeoutMs" />
    public double PlcStepTimeoutMs { get; init; }

    /// <inheritdoc cref="PlcStepTimeoutAdditionalMs" />
    public double PlcStepTimeoutAdditionalMs { get; init; }

    /// <inheritdoc cref="PlcStepTimeoutDisable" />
    public bool PlcStepTimeoutDisable { get; init; }

    /// <inheritdoc cref="PlcEndOfCycle" />
    public bool PlcEndOfCycle { get; init; }

    /// <inheritdoc cref="IsStartShape" />
    public bool IsStartShape { get; init; }

    /// <inheritdoc cref="ShowIndication" />
    public bool ShowIndication { get; init; }

    /// <inheritdoc cref="StepSpecificInfoDto" />
    public StepSpecificInfoDto SpecificInfo { get; init; }

    /// <summary>
    ///     Creates a shallow copy of <paramref name="original" />.
    /// </summary>
    /// <param name="original">The object to copy.</param>
    private StepDto(StepDto original)
    {
        // Used by `with`. Changing Id in a `with` expression leaves SpecificInfo built with the
        // previous Id, so replace both together.
        Id = original.Id;
        Index = original.Index;
        Name = original.Name;
        Description = original.Description;
        Group = original.Group;
        HmiDisplayText = original.HmiDisplayText;
        PlcStepTimeoutMs = original.PlcStepTimeoutMs;
        PlcStepTimeoutAdditionalMs = original.PlcStepTimeoutAdditionalMs;
        PlcStepTimeoutDisable = original.PlcStepTimeoutDisable;
        PlcEndOfCycle = original.PlcEndOfCycle;
        IsStartShape = original.IsStartShape;
        ShowIndication = original.ShowIndication;
        // Taken over as is. StepType and SystemStepType of the copy follow from it.
        SpecificInfo = original.SpecificInfo;
    }
}
