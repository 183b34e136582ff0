/*
 * Builds ProjectItemInfoDto summaries for the project's DTO kinds. Each summary is tagged with a
 * well-known project item type id. Each public Convert overload picks the type id and hands the
 * DTO, or an id and name, to one of three private factories. Most overloads give the summary a
 * freshly generated Id. The function instance and function composition instance overloads instead
 * reuse their collection's Guid as the Id. No state is kept between calls, and every call builds a
 * new object.
 */
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;

using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.WellKnownIds;

namespace Bridelor.Project.Model;

internal static class ProjectItemInfoConverter
{
    /// <summary>
    /// Placeholder summary whose Id, TypeId and InstanceId are all freshly generated Guids. Two
    /// placeholders therefore never share an id. Its TypeId is random rather than one of the
    /// well-known project item types.
    /// </summary>
    internal static ProjectItemInfoDto Unknown()
        => CreateUnknown();

    internal static ProjectItemInfoDto Convert(TargetSystemInfoDto dto)
        => CreateNew(
            WellKnownProjectItemTypes.TargetSystemInfo,
            dto, dto.Description);

    internal static ProjectItemInfoDto Convert(ParameterCollectionDto dto)
        => CreateNew(
            WellKnownProjectItemTypes.ParameterCollection,
            dto, dto.Description);

    internal static ProjectItemInfoDto Convert(CmzCollectionDto dto)
        => CreateNew(
            WellKnownProjectItemTypes.CmzCollection,
            dto, dto.Description);

    internal static ProjectItemInfoDto Convert(ZoneCollectionDto dto)
        => CreateNew(
            WellKnownProjectItemTypes.ZoneCollection,
            dto, dto.Description);

    internal static ProjectItemInfoDto Convert(ZoneOperandCollectionDto dto)
        => CreateNew(
            WellKnownProjectItemTypes.ZoneOperandCollection,
            dto, dto.Description);

    internal static ProjectItemInfoDto Convert(StepCollectionDto dto)
        => CreateNew(
            WellKnownProjectItemTypes.StepCollection,
            dto, dto.Description);

    internal static ProjectItemInfoDto Convert(ZoneInterlockCollectionDto dto)
        => CreateNew(
            WellKnownProjectItemTypes.Interlocks,
            dto, dto.Description);

    internal static ProjectItemInfoDto Convert(HardwareZoneInfoDto dto)
        => CreateNew(
            WellKnownProjectItemTypes.HwZoneInfo,
            dto, dto.Description);

    internal static ProjectItemInfoDto Convert(SequenceInfoDto dto)
        => CreateNew(
            WellKnownProjectItemTypes.SequenceInfo,
            dto, dto.Description);

    internal static ProjectItemInfoDto Convert(PlantInfoDto dto)
        => CreateNew(
            WellKnownProjectItemTypes.PlantInfo,
            dto, dto.Description);

    internal static ProjectItemInfoDto Convert(LogicDiagramDto dto)
        => CreateNew(
            WellKnownProjectItemTypes.LogicDiagram,
            dto, dto.Description);

    /// <summary>
    /// For a logic diagram known only by its id and name, with no DTO at hand. The summary's
    /// Description is left empty.
    /// </summary>
    internal static ProjectItemInfoDto Convert(
        LogicDiagramId id, string name)
        => CreateNew(
            WellKnownProjectItemTypes.LogicDiagram,
            id, name);

    internal static ProjectItemInfoDto Convert(
        FunctionCompositionDto item)
        => CreateNew(
           WellKnownProjectItemTypes.FunctionComposition,
            item, item.Description);

    internal static ProjectItemInfoDto Convert(
        FunctionStructDto item)
        => CreateNew(
           WellKnownProjectItemTypes.FunctionStruct,
            item, item.Description);

    internal static ProjectItemInfoDto Convert(
       FunctionTemplateDto template)
        => CreateNew(
           WellKnownProjectItemTypes.FunctionTemplateInstance,
            template, template.Description);

    /// <summary>
    /// Unlike the CreateNew-based overloads, the summary Id here is the collection's Guid. Two
    /// instances in the same collection C both get Id C and differ only in InstanceId.
    /// </summary>
    internal static ProjectItemInfoDto Convert(
        FunctionCompositionInstanceCollectionId collectionId,
        FunctionCompositionInstanceDto instance)
        => Create(collectionId.Guid,
            WellKnownProjectItemTypes.FunctionCompositionInstance,
            instance, instance.Description);

    internal static ProjectItemInfoDto Convert(
       FunctionInterfaceDto item)
        => CreateNew(
           WellKnownProjectItemTypes.FunctionInterface,
           item, item.Description);

    /// <summary>
    /// Same Id rule as the composition instance overload: the Id comes from the collection, and
    /// InstanceId comes from the instance's own id.
    /// </summary>
    internal static ProjectItemInfoDto Convert(
       FunctionInstanceCollectionId collectionId,
       FunctionInstanceDto instance)
        => Create(collectionId.Guid,
            WellKnownProjectItemTypes.FunctionInstance,
            instance, instance.Description);

    internal static ProjectItemInfoDto Convert(
       LocalizationCollectionDto dto)
        => CreateNew(
           WellKnownProjectItemTypes.LocalizationCollection,
           dto, dto.Description);
    /// <summary>
    /// A new Guid is generated on every call. Converting the same DTO twice yields two summaries
    /// with different Ids but the same InstanceId.
    /// </summary>
    private static ProjectItemInfoDto CreateNew(
        ProjectItemTypeId typeId, IDto dto, string description)
        => Create(
            Guid.NewGuid(), typeId,
            dto, description);

    /// <summary>
    /// The display name comes from dto.Name, and InstanceId wraps dto.Id.Guid, so the summary can
    /// be traced back to its source DTO. The description is supplied by the caller rather than read
    /// from the DTO here.
    /// </summary>
    private static ProjectItemInfoDto Create(
        Guid id, ProjectItemTypeId typeId,
        IDto dto, string description)
        => new(dto.Name)
        {
            Id = new(id),
            TypeId = typeId,
            InstanceId = new(dto.Id.Guid),
            Description = description
        };

    /// <summary>
    /// Id-and-name variant of CreateNew. It takes the name directly instead of from a DTO, and sets
    /// Description to an empty string.
    /// </summary>
    private static ProjectItemInfoDto CreateNew(
        ProjectItemTypeId typeId,
        IGuidBasedId id, string name)
        => new(name)
        {
            Id = new(Guid.NewGuid()),
            TypeId = typeId,
            InstanceId = new(id.Guid),
            Description = string.Empty
        };
    /// <summary>
    /// Text values are fixed, so every placeholder shows the same name and description even though
    /// its ids differ.
    /// </summary>
    private static ProjectItemInfoDto CreateUnknown()
        => new("Unknown Source")
        {
            Id = new(Guid.NewGuid()),
            TypeId = new(Guid.NewGuid()),
            InstanceId = new(Guid.NewGuid()),
            Description = "Unknown Project Item"
        };
}
