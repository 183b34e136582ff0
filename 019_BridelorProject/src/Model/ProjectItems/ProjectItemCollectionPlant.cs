using Bridelor.Project.Model.Dto;

namespace Bridelor.Project.Model.ProjectItems;

/// <inheritdoc />
public record ProjectItemCollectionPlant
{
    /// <summary>
    /// Default constructor
    /// </summary>
    public ProjectItemCollectionPlant()
    {
        // All properties are init-only, so an object initializer runs after this constructor and
        // replaces these defaults. After that the references are fixed, though list contents can
        // still change. PlantInfoDto takes a constructor argument, and an empty string is passed
        // so PlantInfo is never null on a new plant.
        PlantInfo = new PlantInfoDto(string.Empty);
        // This is a single object, not a list, so its contents are managed inside it rather than
        // by adding to a list here.
        CrossSequenceInfosPlant = new ProjectItemCrossSequenceInfosPlant();
        // ProjectVariables is not created here, so it stays null unless an initializer sets it.
        Notes = new List<NotesDto>();
        CmzCollection = new List<CmzCollectionDto>();
        ParameterCollection = new List<ParameterCollectionDto>();
        HardwareZones = new List<ProjectItemCollectionHwInfo>();
        GroupInfos = new List<GroupInfoCollectionDto>();
        ProcessValueConnections = new List<ProcessValueConnectionCollectionDto>();
        // These reference lists hold single DTOs, unlike the collection DTOs held by the library.
        FunctionReferences = new List<FunctionTemplateDto>();
        FunctionLiteReferences = new List<FunctionTemplateDto>();
        FunctionStructsReferences = new List<FunctionStructDto>();
        FunctionCompositionReferences = new List<FunctionCompositionDto>();
        FunctionInterfaceReferences = new List<FunctionInterfaceDto>();
    }

    /// <summary>
    /// Plant Info Details
    /// </summary>
    public PlantInfoDto PlantInfo { get; init; }

    /// <summary>
    /// List of Project Variables defined in the Project Init. Only populated when importing legacy json Project files.
    /// </summary>
    public List<ProjectVariableDescription> ProjectVariables { get; init; }

    /// <summary>
    /// List of All Cross Sequences in the Plant
    /// </summary>
    public ProjectItemCrossSequenceInfosPlant CrossSequenceInfosPlant { get; init; }

    /// <summary>
    /// List of all Notes in the Plant
    /// </summary>
    public List<NotesDto> Notes { get; init; }

    /// <summary>
    /// List of all Cause Effect Matrix in the Plant
    /// </summary>
    public List<CmzCollectionDto> CmzCollection { get; init; }

    /// <summary>
    /// List of all Parameter Collections in the Plant
    /// </summary>
    public List<ParameterCollectionDto> ParameterCollection { get; init; }

    /// <summary>
    /// List of all Hardware Zones in the Plant
    /// </summary>
    public List<ProjectItemCollectionHwInfo> HardwareZones { get; init; }

    /// <summary>
    /// List of all Group Infos in the Plant
    /// </summary>
    public List<GroupInfoCollectionDto> GroupInfos { get; init; }

    /// <summary>
    /// List of all Process Value Connections in the Plant
    /// </summary>
    public List<ProcessValueConnectionCollectionDto> ProcessValueConnections { get; init; }

    /// <summary>
    /// List of all Function References (non-library) in the Plant
    /// </summary>
    public List<FunctionTemplateDto> FunctionReferences { get; init; }

    /// <summary>
    /// List of all Function Lite References (non-library) in the Plant
    /// </summary>
    public List<FunctionTemplateDto> FunctionLiteReferences { get; init; }

    /// <summary>
    /// List of all Function Struct References (non-library) in the Plant
    /// </summary>
    public List<FunctionStructDto> FunctionStructsReferences { get; init; }

    /// <summary>
    /// List of all Function Composition References (non-library) in the Plant
    /// </summary>
    public List<FunctionCompositionDto> FunctionCompositionReferences { get; init; }

    /// <summary>
    /// List of all Function Interface References (non-library) in the Plant
    /// </summary>
    public List<FunctionInterfaceDto> FunctionInterfaceReferences { get; init; }
}
