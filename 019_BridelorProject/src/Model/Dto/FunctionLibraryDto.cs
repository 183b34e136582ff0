using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Dto;

/// <summary>
/// Storage record for a whole library. Equality and with-copies treat the lists by reference, so a
/// copy shares and compares the same list instances.
/// </summary>
public sealed record FunctionLibraryDto: IStorageDto
{
    public FunctionLibraryDto(string name)
    {
        this.Name = name;
        // Each construction draws a fresh id; an init assignment after the constructor replaces
        // it.
        this.Id = new FunctionLibraryId(Guid.NewGuid());
        this.Description = string.Empty;
        // This body runs after the property initializer, so a constructed instance starts with an
        // empty version, not 1.0.0.
        this.LibraryVersion = string.Empty;
        this.Author = string.Empty;
        this.Hash = string.Empty;
        // All lists start empty, so none is null after construction.
        this.GroupInfos = [];
        this.Interfaces = [];
        this.Compositions = [];
        this.Structs = [];
        
        this.Templates = [];
        this.TemplatesLite = [];
    }

    IGuidBasedId IDto.Id => this.Id;

    ///<inheritdoc cref="FunctionLibraryInfoDto.Id"/>
    public FunctionLibraryId Id { get; init; }

    /// <inheritdoc cref="FunctionLibraryInfoDto.Name"/>
    public string Name { get; init; }
    
    /// <inheritdoc cref="FunctionLibraryInfoDto.Description"/>
    public string Description { get; init; }
    
    /// <inheritdoc cref="FunctionLibraryInfoDto.LibraryVersion"/>
    public string LibraryVersion { get; init; } = "1.0.0";
    
    /// <summary>
    /// Gets or sets the author of the function library.
    /// </summary>
    public string Author { get; init; }
    
    /// <summary>
    /// Gets or sets the hash of the function library.
    /// </summary>
    public string Hash { get; init; }
    
    /// <summary>
    /// Gets or sets the list of GroupInfo collections.
    /// </summary>
    public List<GroupInfoCollectionDto> GroupInfos { get; init; }
    
    /// <summary>
    /// Gets or sets the list of functions.
    /// </summary>
    public List<FunctionTemplateDto> Templates { get; init; }
    
    /// <summary>
    /// Gets or sets the list of functions with no instance data.
    /// </summary>
    public List<FunctionTemplateDto> TemplatesLite { get; init; }
    
    /// <summary>
    /// Gets or sets the list of function blocks.
    /// </summary>
    public List<FunctionInterfaceDto> Interfaces { get; init; }
    
    /// <summary>
    /// Gets or sets the list of function compositions.
    /// </summary>
    public List<FunctionCompositionDto> Compositions { get; init; }

    /// <summary>
    /// Gets or sets the list of function structs.
    /// </summary>
    public List<FunctionStructDto> Structs { get; init; }
}
