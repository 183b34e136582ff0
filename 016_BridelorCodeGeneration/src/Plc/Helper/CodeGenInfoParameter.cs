/*
 * Describes one parameter for PLC code generation. Its id, name, hierarchy parent, PLCopen type,
 * optional source DTO and initial value are init-only, while its PLC, GVL and variable names can
 * still be assigned inside this assembly after creation.
 */
using Calsavex.PlcOpen.Types;

using Bridelor.CodeGeneration.Common;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace Bridelor.CodeGeneration.Plc.Helper;

internal class CodeGenInfoParameter
{
    internal ParameterId Id { get; init; }
    internal string Name { get; init; } = null!;
    internal CodeGenHierarchyInfo ParentInfo { get; init; } = null!;
    internal PlcOpenSimpleDataTypes PlcOpenType { get; init; }
    public string PlcName { get; internal set; } = null!;
    public string FullGvlVariableName { get; internal set; } = null!;
    public string VariableName { get; internal set; } = null!;
    internal  ParameterDto? Dto { get; init; } = null!;
    internal  string InitValue { get; init; } = null!;
}
