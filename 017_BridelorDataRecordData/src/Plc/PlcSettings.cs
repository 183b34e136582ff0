using Bridelor.CodeGeneration.Plc.PlcOpenShema;
using Bridelor.DataRecord.Data.Common;
using Bridelor.Project.Model.Types;

namespace Bridelor.DataRecord.Data.Plc;

internal static class PlcHelper
{
    /// <summary>
    /// Guid.ToByteArray stores the first three fields little-endian. Reversing them gives the byte
    /// order of the canonical string form; the last 8 bytes are already in that order and are
    /// copied as-is.
    /// </summary>
    public static string GuidToPlcInitStringOrder(Guid guid)
    {
        var bytes = guid.ToByteArray();
        var reordered = new byte[16];

        Array.Reverse(bytes, 0, 4);
        Array.Copy(bytes, 0, reordered, 0, 4);

        Array.Reverse(bytes, 4, 2);
        Array.Copy(bytes, 4, reordered, 4, 2);

        Array.Reverse(bytes, 6, 2);
        Array.Copy(bytes, 6, reordered, 6, 2);

        Array.Copy(bytes, 8, reordered, 8, 8);

        // The result is a 16-element literal such as [ 16#0A, 16#1B, ... ], matching the ARRAY OF
        // BYTE aId of length 16.
        return "[ " + string.Join(", ", reordered.Select(b => $"16#{b:X2}")) + " ]";
    }

    /// <summary>
    /// Picks the symbol access attribute per target: TwinCAT allows read/write (over ADS, or over
    /// its OPC UA server), and every other target gets read-only.
    /// </summary>
    public static PlcAccessAttribute GetAttribute(TargetSystemModel targetSystem)
    {
        if (targetSystem == TargetSystemModel.BeckhoffTwinCAT3)
        {
            return PlcAccessAttribute.SymbolReadWriteAds;
        }

        if (targetSystem == TargetSystemModel.BeckhoffTwinCAT3OpcUa)
        {
            return PlcAccessAttribute.SymbolReadWriteOpcTwincat;
        }

        return PlcAccessAttribute.SymbolReadOpcDefault;
    }

    /// <summary>
    /// TwinCAT targets write files with the FB_File* blocks and copy memory with MEMCPY.
    /// </summary>
    public static bool IsTwinCat(TargetSystemModel targetSystem)
        => targetSystem is TargetSystemModel.BeckhoffTwinCAT3 or TargetSystemModel.BeckhoffTwinCAT3OpcUa;

    /// <summary>
    /// Targets running a CODESYS runtime, which need the CAA file and SysMem libraries.
    /// </summary>
    public static bool IsCodesys(TargetSystemModel targetSystem)
        => targetSystem is TargetSystemModel.CoDeSysControlWin or TargetSystemModel.CoDeSysControlWin64
            or TargetSystemModel.RaspberryPiCoDeSysRTE or TargetSystemModel.BoschctrlXCORE or TargetSystemModel.BoschctrlXCOREvirtual;
}

public class PlcSettings
{
    public required ProjectSequenceOverview SequenceData { get; init; }
    public required TargetSystemModel TargetSystemModel { get; init; }
}
