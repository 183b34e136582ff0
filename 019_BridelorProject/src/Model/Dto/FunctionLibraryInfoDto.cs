using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Dto;

/// <summary>
/// Function library data transfer object.
/// </summary>
public sealed record FunctionLibraryInfoDto: IStorageDto
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FunctionLibraryInfoDto"/> record.
    /// </summary>
    /// <param name="name">Name of the function library.</param>
    public FunctionLibraryInfoDto(string name)
    {
        // Each construction draws a fresh id, so matching another record's Id means setting it
        // through init.
        this.Id = new FunctionLibraryId(Guid.NewGuid());
        // Starts at 1.0.0, whereas FunctionLibraryDto's constructor leaves its version empty.
        this.LibraryVersion = "1.0.0";
        this.Name = name;
        // Description defaults to the name, so it is blank or null only when the name is.
        this.Description = name;
        // Lists start empty rather than null; through IReadOnlyList callers replace them with init
        // rather than add to them.
        this.Notes = [];
        this.Groups = [];
        this.FunctionCompositions = [];
        this.FunctionStructs = [];
        this.FunctionInterfaces = [];
        this.Functions = [];
        // Shares its id type with Functions; the two are told apart only by which list holds an
        // id.
        this.FunctionsLite = [];
    }

    /// <summary>
    /// Explicit implementation keeps the typed Id as the public member while IDto callers get it as
    /// IGuidBasedId.
    /// </summary>
    IGuidBasedId IDto.Id => this.Id;

    /// <summary>
    /// Gets or sets the unique identifier of the function library.
    /// </summary>
    public FunctionLibraryId Id { get; init; }
    
    /// <summary>
    /// Gets or sets version of the function library.
    /// </summary>
    public string LibraryVersion { get; init; }
    
    /// <summary>
    /// Gets or sets the name of the function library.
    /// </summary>
    public string Name { get; init; }
    
    /// <summary>
    /// Gets or sets the description of the function library.
    /// </summary>
    public string Description { get; init; }
    
    /// <summary>
    /// Gets or sets list of notes collection Ids stored in the function library.
    /// </summary>
    public IReadOnlyList<NotesId> Notes { get; init; }
    
    /// <summary>
    /// Gets or sets list of GroupInfo collection Ids stored in the function library.
    /// Group information collection is used in the FBD language.
    /// </summary>
    public IReadOnlyList<GroupInfoCollectionId> Groups { get; init; }
    
    /// <summary>
    /// Gets or sets list of function composition collections Ids stored in the function library.
    /// Function compositions are user-defined FBD languages that are used to describe a function or a function block.
    /// </summary>
    public IReadOnlyList<FunctionCompositionCollectionId> FunctionCompositions { get; init; }

    /// <summary>
    /// Gets or sets list of function struct collections Ids stored in the function library.
    /// Function structs are used to define user-defined data types.
    /// </summary>
    public IReadOnlyList<FunctionStructCollectionId> FunctionStructs { get; init; }
    
    /// <summary>
    /// Gets or sets list of function interface collections Ids stored in the function library.
    /// Function interfaces are used to define the interface of a function or a function block.
    /// </summary>
    public IReadOnlyList<FunctionInterfaceCollectionId> FunctionInterfaces { get; init; }
    
    /// <summary>
    /// Gets or sets list of function template collections Ids stored in the function library.
    /// Function templates are used to define the instance behavior used in the FBD language.
    /// </summary>
    public IReadOnlyList<FunctionTemplateCollectionId> Functions { get; init; }
    
    /// <summary>
    /// Gets or sets list of function function block templates collections Ids stored in the function library.
    /// Function block templates are used to define the instance behavior used in the FBD language.
    /// </summary>
    public IReadOnlyList<FunctionTemplateCollectionId> FunctionsLite { get; init; }
}
