/*
 * Holds a fixed table of built-in function signatures, each pairing a function name with a return
 * type and an ordered list of parameter types taken from the Bridelor.Core ItemChoiceType1 enum.
 * The same enum values serve as both concrete types (INT, REAL, BOOL, @string) and broad
 * categories (ANY_INT, ANY_NUM, ANY), and categories can appear as return types, so SHL returns
 * ANY_INT rather than one fixed integer type. The table falls into groups: bit shifts and
 * rotations, maths functions returning REAL, numeric selection helpers, one-argument TO_
 * conversions, and string operations. The table is built once and read through a single static
 * property.
 */
using Bridelor.Core;

namespace GarreZa.Plc;

/// <summary>
/// This class shares its name with Bridelor.Core.PlcOpen. Inside it, a bare PlcOpen resolves to this
/// class, which is why every enum reference below is written out in full. Shortening them to
/// PlcOpen.ItemChoiceType1 would point at this class and fail to compile.
/// </summary>
internal static class PlcOpen
{
    public static List<PlcOpenMethod> AllStandardFunctions { get; } = new()
    {
        new PlcOpenMethod("SIZEOF", Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_INT, [default]),
        new PlcOpenMethod("FIND", Bridelor.Core.PlcOpen.ItemChoiceType1.INT, [Bridelor.Core.PlcOpen.ItemChoiceType1.@string, Bridelor.Core.PlcOpen.ItemChoiceType1.@string]),
        new PlcOpenMethod("LEN", Bridelor.Core.PlcOpen.ItemChoiceType1.INT, [Bridelor.Core.PlcOpen.ItemChoiceType1.@string]),
        new PlcOpenMethod("SHL", Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_INT, [Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_INT, Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_INT]),
        new PlcOpenMethod("SHR", Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_INT, [Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_INT, Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_INT]),
        new PlcOpenMethod("ROL", Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_INT, [Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_INT, Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_INT]),
        new PlcOpenMethod("ROR", Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_INT, [Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_INT, Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_INT]),
        new PlcOpenMethod("ACOS", Bridelor.Core.PlcOpen.ItemChoiceType1.REAL, [Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_NUM]),
        new PlcOpenMethod("ASIN", Bridelor.Core.PlcOpen.ItemChoiceType1.REAL, [Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_NUM]),
        new PlcOpenMethod("ATAN", Bridelor.Core.PlcOpen.ItemChoiceType1.REAL, [Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_NUM]),
        new PlcOpenMethod("COS", Bridelor.Core.PlcOpen.ItemChoiceType1.REAL, [Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_NUM]),
        new PlcOpenMethod("SIN", Bridelor.Core.PlcOpen.ItemChoiceType1.REAL, [Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_NUM]),
        new PlcOpenMethod("TAN", Bridelor.Core.PlcOpen.ItemChoiceType1.REAL, [Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_NUM]),
        new PlcOpenMethod("EXP", Bridelor.Core.PlcOpen.ItemChoiceType1.REAL, [Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_NUM]),
        new PlcOpenMethod("SQRT", Bridelor.Core.PlcOpen.ItemChoiceType1.REAL, [Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_NUM]),
        new PlcOpenMethod("LN", Bridelor.Core.PlcOpen.ItemChoiceType1.REAL, [Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_NUM]),
        new PlcOpenMethod("LOG", Bridelor.Core.PlcOpen.ItemChoiceType1.REAL, [Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_NUM]),
        new PlcOpenMethod("EXPT", Bridelor.Core.PlcOpen.ItemChoiceType1.REAL, [Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_NUM, Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_NUM]),
        new PlcOpenMethod("ABS", Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_NUM, [Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_NUM]),
        new PlcOpenMethod("MAX", Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_NUM, [Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_NUM, Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_NUM], true),
        new PlcOpenMethod("MIN", Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_NUM, [Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_NUM, Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_NUM], true),
        new PlcOpenMethod("LIMIT", Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_NUM, [Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_NUM, Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_NUM, Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_NUM]),
        new PlcOpenMethod("MUX", Bridelor.Core.PlcOpen.ItemChoiceType1.ANY, [Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_INT, Bridelor.Core.PlcOpen.ItemChoiceType1.ANY, Bridelor.Core.PlcOpen.ItemChoiceType1.ANY], true),
        new PlcOpenMethod("SEL", Bridelor.Core.PlcOpen.ItemChoiceType1.ANY, [Bridelor.Core.PlcOpen.ItemChoiceType1.BOOL, Bridelor.Core.PlcOpen.ItemChoiceType1.ANY, Bridelor.Core.PlcOpen.ItemChoiceType1.ANY]),
        new PlcOpenMethod("TO_BOOL", Bridelor.Core.PlcOpen.ItemChoiceType1.BOOL, [default]),
        new PlcOpenMethod("TO_BYTE", Bridelor.Core.PlcOpen.ItemChoiceType1.BYTE, [default]),
        new PlcOpenMethod("TO_INT", Bridelor.Core.PlcOpen.ItemChoiceType1.INT, [default]),
        new PlcOpenMethod("TO_DINT", Bridelor.Core.PlcOpen.ItemChoiceType1.DINT, [default]),
        new PlcOpenMethod("TO_SINT", Bridelor.Core.PlcOpen.ItemChoiceType1.SINT, [default]),
        new PlcOpenMethod("TO_USINT", Bridelor.Core.PlcOpen.ItemChoiceType1.USINT, [default]),
        new PlcOpenMethod("TO_UINT", Bridelor.Core.PlcOpen.ItemChoiceType1.UINT, [default]),
        new PlcOpenMethod("TO_UDINT", Bridelor.Core.PlcOpen.ItemChoiceType1.UDINT, [default]),
        new PlcOpenMethod("TO_LINT", Bridelor.Core.PlcOpen.ItemChoiceType1.LINT, [default]),
        new PlcOpenMethod("TO_ULINT", Bridelor.Core.PlcOpen.ItemChoiceType1.ULINT, [default]),
        new PlcOpenMethod("TO_REAL", Bridelor.Core.PlcOpen.ItemChoiceType1.REAL, [default]),
        new PlcOpenMethod("TO_LREAL", Bridelor.Core.PlcOpen.ItemChoiceType1.LREAL, [default]),
        new PlcOpenMethod("TO_TIME", Bridelor.Core.PlcOpen.ItemChoiceType1.TIME, [default]),
        new PlcOpenMethod("TO_STRING", Bridelor.Core.PlcOpen.ItemChoiceType1.@string, [default]),
        new PlcOpenMethod("CONCAT", Bridelor.Core.PlcOpen.ItemChoiceType1.@string, [Bridelor.Core.PlcOpen.ItemChoiceType1.@string, Bridelor.Core.PlcOpen.ItemChoiceType1.@string]),
        new PlcOpenMethod("DELETE", Bridelor.Core.PlcOpen.ItemChoiceType1.@string, [Bridelor.Core.PlcOpen.ItemChoiceType1.@string, Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_INT, Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_INT]),
        new PlcOpenMethod("MID", Bridelor.Core.PlcOpen.ItemChoiceType1.@string, [Bridelor.Core.PlcOpen.ItemChoiceType1.@string, Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_INT, Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_INT]),
        new PlcOpenMethod("INSERT", Bridelor.Core.PlcOpen.ItemChoiceType1.@string, [Bridelor.Core.PlcOpen.ItemChoiceType1.@string, Bridelor.Core.PlcOpen.ItemChoiceType1.@string, Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_INT]),
        new PlcOpenMethod("LEFT", Bridelor.Core.PlcOpen.ItemChoiceType1.@string, [Bridelor.Core.PlcOpen.ItemChoiceType1.@string, Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_INT]),
        new PlcOpenMethod("RIGHT", Bridelor.Core.PlcOpen.ItemChoiceType1.@string, [Bridelor.Core.PlcOpen.ItemChoiceType1.@string, Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_INT]),
        new PlcOpenMethod("REPLACE", Bridelor.Core.PlcOpen.ItemChoiceType1.@string, [Bridelor.Core.PlcOpen.ItemChoiceType1.@string, Bridelor.Core.PlcOpen.ItemChoiceType1.@string, Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_INT, Bridelor.Core.PlcOpen.ItemChoiceType1.ANY_INT])
    };
}
