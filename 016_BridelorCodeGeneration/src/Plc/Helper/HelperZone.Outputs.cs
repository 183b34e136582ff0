using Bridelor.Project.Model.Types;

namespace Bridelor.CodeGeneration.Plc.Helper;

internal static partial class HelperZone
{
    /// <summary>
    /// Out and InOut zones drive an output, in step with HasInput for the input side.
    /// </summary>
    internal static bool HasOutput(CodeGenInfoZone zone) => zone.Type is ZoneType.Out or ZoneType.InOut;
}
