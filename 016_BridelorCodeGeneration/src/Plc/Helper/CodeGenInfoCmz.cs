/*
 * Carries one CMZ entry into PLC code generation: its hierarchy parent, its names, its PLCopen
 * simple type, its connected parameter and window parameters, its parameter mode and its fault
 * settings (auto reset, error delay, inversion). All values are set through object initializers.
 */
using Calsavex.PlcOpen.Types;

using Bridelor.CodeGeneration.Common;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.CodeGeneration.Plc.Helper;

internal class CodeGenInfoCmz
{
    internal  CodeGenHierarchyInfo ParentInfo { get; init; } = null!;
    internal  string FullVariableName { get; init; } = null!;
    public CmzId Id { get; init; }
    public PlcOpenSimpleDataTypes PlcOpenType { get; init; }
    public string DisplayText { get; init; } = null!;
    public string Name { get; init; } = null!;
    public string VariableName { get; init; } = null!;
    public ParameterId ConnectedParameter { get; init; }
    public ParameterId ParameterWindowLower { get; init; }
    public ParameterId ParameterWindowUpper { get; init; }
    internal  CmzType CmzType { get; init; }
    public ParameterMode ParameterMode { get; init; }
    public bool AutoReset { get; init; }
    public int ErrorDelay { get; init; }
    public bool Inverted { get; init; }
    /// <summary>
    /// Both parameter-name maps are keyed by parameter id and start empty rather than null, so
    /// lookups still work when an initializer leaves them out.
    /// </summary>
    internal Dictionary<ParameterId, string> ParameterVariableNames { get; init; } = [];
    internal Dictionary<ParameterId, string> ParameterVariableFullGvlVariableNames { get; init; } = [];
}
