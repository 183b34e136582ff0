/*
 * Links one function connection point to the item it is mapped onto, by item type and id, together
 * with the short and full PLC names used in generated code.
 */
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.CodeGeneration.Plc.Helper;

internal class CodeGenInfoFunctionMappingInfo
{
    internal string PlcName { get; init; } = null!;
    internal string FullPlcName { get; init; } = null!;
    public FunctionConnectionPointId ConnectionPointId { get; set; }
    public FunctionConnectionPointMappingItemType MappingItemType { get; set; }
    public FunctionConnectionPointMappingItemId MappingItemId { get; set; }
}
