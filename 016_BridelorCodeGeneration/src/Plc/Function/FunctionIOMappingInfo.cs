/*
 * Pairs a PLCopen variable with an optional GVL name and a flag for composition use.
 */
using Bridelor.CodeGeneration.Plc.PlcOpenShema;

namespace Bridelor.CodeGeneration.Plc.Function
{
    internal class FunctionIOMappingInfo
    {
        public string? GvlName { get; init; }

        public VarInfo? Variable { get; init; }

        public bool IsUsedByComposition { get; init; }
    }
}
