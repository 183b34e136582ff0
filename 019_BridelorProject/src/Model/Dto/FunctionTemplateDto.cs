/*
 * Immutable storage record for a function template; the name-only constructor fills most members
 * with starting values, and changed copies come from init setters or with-expressions.
 */
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Dto;

public sealed record FunctionTemplateDto : IStorageDto
{
    /// <summary>
    /// Each call draws a fresh Guid, so two templates with the same name still get distinct ids;
    /// the flags and Group keep their type defaults.
    /// </summary>
    public FunctionTemplateDto(string name)
    {
        Name = name;
        Description = "---";
        Version = "1.0.0";
        Id = new FunctionTemplateId(Guid.NewGuid());
        SourceCode = "// TODO Write PLC Code here";
        // The empty lists are only reachable through the read-only properties.
        ConnectionPoints = new List<FunctionConnectionPointDefinitionDto>();
        Relations = new List<FunctionConnectionRelationDto>();
        InterfaceIds = new List<FunctionInterfaceId>();
        Type = FunctionType.Standard;
    }

    /// <summary>
    /// IDto callers see the id as a plain IGuidBasedId; everyone else gets the typed
    /// FunctionTemplateId.
    /// </summary>
    IGuidBasedId IDto.Id => Id;

    public FunctionTemplateId Id { get; init; }
    public FunctionType Type { get; init; }
    public string Name { get; init; }
    public string Description { get; init; }
    public string Version { get; init; }
    public string SourceCode { get; init; }
    public bool BridelorCertified { get; init; }
    public bool UseGlobalIf { get; init; }
    public bool UseHwzIf { get; init; }
    public bool UseSequenceIf { get; init; }

    public IReadOnlyList<FunctionConnectionPointDefinitionDto> ConnectionPoints { get; init; }
    public IReadOnlyList<FunctionConnectionRelationDto> Relations { get; init; }

    public GroupInfoId Group { get; init; }

    public IReadOnlyList<FunctionInterfaceId> InterfaceIds { get; init; }
}
