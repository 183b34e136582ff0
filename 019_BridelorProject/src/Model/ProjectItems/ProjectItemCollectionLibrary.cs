using Bridelor.Project.Model.Dto;

namespace Bridelor.Project.Model.ProjectItems;

/// <inheritdoc />
public record ProjectItemCollectionLibrary
{
    /// <summary>
    /// Default constructor
    /// </summary>
    public ProjectItemCollectionLibrary()
    {
        // Name starts as an empty string rather than null, so a new library can be read or
        // compared without a null check.
        Name = string.Empty;
        // Every list starts empty, so a library with no entries yields empty lists. The setters
        // are public, so callers can still replace these lists, including with null.
        Notes = new List<NotesDto>();
        Groups = new List<GroupInfoCollectionDto>();
        FunctionCompositions = new List<FunctionCompositionCollectionDto>();
        FunctionStructs = new List<FunctionStructCollectionDto>();
        FunctionInterfaces = new List<FunctionInterfaceCollectionDto>();
        // Functions and FunctionsLite share an element type but are separate lists, so adding to
        // one never adds to the other.
        Functions = new List<FunctionTemplateCollectionDto>();
        FunctionsLite = new List<FunctionTemplateCollectionDto>();
    }

    /// <summary>
    /// Library Name Info
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Library Info
    /// </summary>
    public FunctionLibraryInfoDto Info { get; set; }

    /// <summary>
    /// Library Notes
    /// </summary>
    public List<NotesDto> Notes { get; set; }

    /// <summary>
    /// Library Group Info
    /// </summary>
    public List<GroupInfoCollectionDto> Groups { get; set; }

    /// <summary>
    /// Library Function Compositions
    /// </summary>
    public List<FunctionCompositionCollectionDto> FunctionCompositions { get; set; }

    /// <summary>
    /// Library Function Structs
    /// </summary>
    public List<FunctionStructCollectionDto> FunctionStructs { get; set; }

    /// <summary>
    /// Library Function Interfaces
    /// </summary>
    public List<FunctionInterfaceCollectionDto> FunctionInterfaces { get; set; }

    /// <summary>
    /// Library Functions
    /// </summary>
    public List<FunctionTemplateCollectionDto> Functions { get; set; }

    /// <summary>
    /// Library Functions Lite
    /// </summary>
    public List<FunctionTemplateCollectionDto> FunctionsLite { get; set; }
}
