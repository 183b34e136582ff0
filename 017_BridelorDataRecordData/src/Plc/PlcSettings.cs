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
    /// Picks the symbol access attribute per target: TwinCAT 3.0 hides, TwinCAT 3.1 allows
    /// read/write, and every other target gets read-only.
    /// </summary>
    public static PlcAccessAttribute GetAttribute(TargetSystemModel targetSystem)
    {
        if (targetSystem == TargetSystemModel.TC_TWINCAT30)
        {
            return PlcAccessAttribute.Hide;
        }

        if (targetSystem == TargetSystemModel.TC_TWINCAT31)
        {
            return PlcAccessAttribute.SymbolReadWrite;
        }

        return PlcAccessAttribute.SymbolRead;
    }
}

public class PlcSettings
{
    public required ProjectSequenceOverview SequenceData { get; init; }
    public required TargetSystemModel TargetSystemModel { get; init; }
}
