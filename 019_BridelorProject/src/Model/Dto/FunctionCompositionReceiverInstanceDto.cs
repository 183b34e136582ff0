/*
 * Storage record for a function composition receiver, holding its type, the function interface it
 * serves and the function instances it uses.
 */
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Dto;

public sealed record FunctionCompositionReceiverInstanceDto : IStorageDto {
    /// <summary>
    /// Exposes the typed id through IDto as a plain Guid-based id.
    /// </summary>
    IGuidBasedId IDto.Id => Id;
    public FunctionCompositionReceiverId Id { get; init; }
    public string Name { get; init; }
    public string Description { get; init; }
    public FunctionCompositionReceiverTypes Type { get; init; }
    public FunctionInterfaceId FunctionInterface { get; init; }
    public IReadOnlyList<FunctionInstanceId> UsedFunctions { get; init; }

    public FunctionCompositionReceiverInstanceDto(string name) {
        Name = name;
        Id = new FunctionCompositionReceiverId(Guid.NewGuid());
        Description = string.Empty;
        UsedFunctions = new List<FunctionInstanceId>();
    }
}
