/*
 * Holds one function connection point's identity, mapping type, optional definition, text and
 * connection state as an immutable record, set only through initializers and compared by value.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace GarreZa.Driver.Instance.View;

internal record FunctionConnectionControlInfo
{
    public FunctionConnectionPointId ConnectionPointId { get; init; }

    public FunctionConnectionPointMappingItemType MappingType { get; init; }

    /// <summary>
    /// Nullable, so readers must handle a missing definition.
    /// </summary>
    public FunctionConnectionPointDefinitionDto? ConnectionPointDefinition { get; init; }

    public Guid InstanceId { get; init; }

    public string? Name { get; init; }

    public string? Description { get; init; }

    public bool IsConnected { get; init; }

    public bool IsLinked { get; init; }

    public FunctionConnectionLinkTargetId LinkedItem { get; init; }
}
