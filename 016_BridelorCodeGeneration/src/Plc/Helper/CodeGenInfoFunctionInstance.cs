/*
 * Init-only data for generating one function instance: template and instance ids, hierarchy
 * parent, type and PLC names, sequence and hardware-zone GVL names, flags that choose which
 * interfaces it uses, its connection points with their mappings, and its interface ids.
 * VarInfoFactory.GetExternalVarsInstance reads Connections from it to build external IO variables.
 */
using Bridelor.CodeGeneration.Common;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace Bridelor.CodeGeneration.Plc.Helper;

internal  class CodeGenInfoFunctionInstance
{
    internal  FunctionTemplateId FunctionTemplateId { get; init; }
    internal  FunctionInstanceId Id { get; init; }
    internal  CodeGenHierarchyInfo ParentInfo { get; init; } = null!;
    internal  string TemplateTypeName { get; init; } = null!;
    internal  string PlcName { get; init; } = null!;
    internal  string SequenceGvlName { get; init; } = null!;
    internal  string HardwareZoneGvlName { get; init; } = null!;
    public  bool UseGlobalIf { get; init; }
    public  bool UseHwzIf { get; init; }
    public  bool UseSequenceIf { get; init; }
    public  IEnumerable<FunctionConnectionPointDefinitionDto> Connections { get; init; } = null!;
    public  Dictionary<FunctionConnectionPointId, CodeGenInfoFunctionMappingInfo> MappingInfo { get; init; } = null!;
    public  IReadOnlyList<FunctionInterfaceId> InterfaceIds { get; init; } = null!;
}
