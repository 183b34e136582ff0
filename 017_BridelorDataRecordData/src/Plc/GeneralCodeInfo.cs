/*
 * Produces comment lines that name the PLC libraries and setup notes the generated code needs on a
 * given target. CODESYS targets get extra library lines and a runtime-configuration note about
 * file access, while TwinCAT targets get a line saying that only system libraries are needed.
 */
using Bridelor.CodeGeneration.Common;
using Bridelor.Project.Model.Types;

namespace Bridelor.DataRecord.Data.Plc;

internal static class GeneralCodeInfo
{
    /// <summary>
    /// Builds a comment-only header listing required libraries and setup notes for the given
    /// target. Targets that are neither CODESYS nor TwinCAT get only the BridelorBasic line.
    /// </summary>
    internal static CodeBuilder GetGeneralInfo(TargetSystemModel targetSystem)
    {
        var code = CodeBuilder.New();

        code.AppendLine("// -------------------- GENERAL INFO --------------------");
        code.AppendLine($"// # Info for Target System '{targetSystem}'");
        code.AppendLine();
        code.AppendLine("// ## Needed PLC Libs ");
        code.AppendLine();

        code.AppendLine("// * BridelorBasic ");
        // IsCodesys and IsTwinCat test disjoint sets of targets, so at most one of the two library
        // branches adds lines.
        if (PlcHelper.IsCodesys(targetSystem))
        {
            code.AppendLine("// * CAA FILE ");
            code.AppendLine("// * CAA Types ");
            code.AppendLine("// * CAA Device Diagnosis ");
            code.AppendLine("// * SysFile ");
            code.AppendLine("// * SysMem ");
        }

        if (PlcHelper.IsTwinCat(targetSystem))
        {
            code.AppendLine("// ----- only system libs -------- ");
        }

        code.AppendLine();
        code.AppendLine("// ## Important info ");
        // Only CODESYS targets get the sandbox note. For every other target, the Important info
        // heading is followed directly by the closing rule.
        if (PlcHelper.IsCodesys(targetSystem))
        {
            code.AppendLine();
            code.AppendLine("// On most CODESYS systems, you must disable the sandbox ");
            code.AppendLine("// so that the PLC is allowed to write to files.");
            code.AppendLine("// You can do this in the CODESYSControl.cfg file as follows:");
            code.AppendLine("// ");
            code.AppendLine("// [SysFile]");
            code.AppendLine("// ForceIecFilePath=0");
            code.AppendLine("// ");
            code.AppendLine("// - Add the line 'ForceIecFilePath=0' under group [SysFile].");
            code.AppendLine("// ");
        }

        code.AppendLine(
            "// ------------------------------------------------------");

        return code;
    }
}
