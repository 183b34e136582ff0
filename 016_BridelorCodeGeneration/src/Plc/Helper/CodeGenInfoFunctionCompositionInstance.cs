/*
 * Init-only data for generating one function composition instance: its hierarchy parent, template
 * type, PLC and sequence GVL names, receiver instances, connection-point definitions and the
 * mapping info for each connection point.
 */
using Bridelor.CodeGeneration.Common;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace Bridelor.CodeGeneration.Plc.Helper;

internal  class CodeGenInfoFunctionCompositionInstance
{
    internal  CodeGenHierarchyInfo ParentInfo { get; init; } = null!;
    internal  string TemplateTypeName { get; init; } = null!;
    internal  string PlcName { get; init; } = null!;
    internal  string SequenceGvlName { get; init; } = null!;
    internal  IReadOnlyList<FunctionCompositionReceiverInstanceDto> Receivers { get; init; } = null!;
    public  IEnumerable<FunctionConnectionPointDefinitionDto> Connections { get; init; } = null!;
    public  Dictionary<FunctionConnectionPointId, CodeGenInfoFunctionMappingInfo> MappingInfo { get; init; } = null!;
}
