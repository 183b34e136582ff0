using System.Text;
using Calsavex.PlcOpen.Definition;
using Calsavex.PlcOpen.Types;
using Bridelor.CodeGeneration.Common;
using Bridelor.CodeGeneration.Plc.Old;
using Bridelor.Project.Model.Types;

namespace Bridelor.CodeGeneration.Plc.Helper;

/// <summary>
/// Formats the pieces of Structured Text the generators share: section headers, description
/// regions, comparison expressions, type conversions and name prefixes.
/// </summary>
internal static class PlcCodeHelper
{
    /// <summary>
    /// Every header line is this long: "//", the fill characters and the spaced title.
    /// </summary>
    private const int HeaderLength = 166;

    internal static string CreateHeaderLevel1(string title) => CreateHeader(title, '#');

    internal static string CreateHeaderLevel2(string title) => CreateHeader(title, '-');

    /// <summary>
    /// H1 headers are filled with '#', every other level with '-'.
    /// </summary>
    internal static string CreateHeader(string title, CodeHeaderType headerType) =>
        CreateHeader(title, headerType == CodeHeaderType.H1 ? '#' : '-');

    /// <summary>
    /// Centres " title " between fill characters, the odd fill character going to the right, e.g.
    /// "//----- Cmz ------" at full length.
    /// </summary>
    private static string CreateHeader(string title, char fill)
    {
        string text = $" {title} ";
        int fillCount = Math.Max(2, HeaderLength - 2 - text.Length);
        int left = fillCount / 2;
        return "//" + new string(fill, left) + text + new string(fill, fillCount - left);
    }

    /// <summary>
    /// A foldable region holding the description lines as a block comment.
    /// </summary>
    internal static string[] CreateRegion(string title, params string[] description) =>
        [$"{{region \"{title}\"}}", "(*", .. description, "*)", "{endregion}"];

    /// <summary>
    /// TRUE while value lies in the window from setpoint - lower to setpoint + upper.
    /// </summary>
    internal static string CreateWindowExpression(string value, string setpoint, string lower, string upper) =>
        $"({value} >= {setpoint} - {lower} AND {value} <= {setpoint} + {upper})";

    /// <summary>
    /// Compares value with the reference, e.g. "rIn >= 5" for GreaterEquals. Window needs both
    /// limits and is built with CreateWindowExpression.
    /// </summary>
    internal static string CreateSimpleFunctionExpression(string value, string reference, AnalogFunction function)
    {
        string op = function switch
        {
            AnalogFunction.Equals => "=",
            AnalogFunction.GreaterThan => ">",
            AnalogFunction.LessThan => "<",
            AnalogFunction.GreaterEquals => ">=",
            AnalogFunction.LessEquals => "<=",
            _ => throw new ArgumentException($"{function} is no simple comparison.", nameof(function))
        };

        return $"{value} {op} {reference}";
    }

    internal static string FormatValue(bool value) => value ? "TRUE" : "FALSE";

    /// <summary>
    /// Types without a PLCopen element give NONE.
    /// </summary>
    internal static ItemChoiceType1 Convert(PlcOpenSimpleDataTypes plcType) =>
        BridelorPlcCodeGeneratorHelper.GetBasicItemDataType(plcType);

    internal static ItemChoiceType1 ConvertWithFallback(PlcOpenSimpleDataTypes plcType, ItemChoiceType1 fallback)
    {
        ItemChoiceType1 converted = Convert(plcType);
        return converted == ItemChoiceType1.NONE ? fallback : converted;
    }

    /// <summary>
    /// The type prefix of a variable name, e.g. "x" for BOOL, "di" for DINT, "tim" for TIME; types
    /// without a prefix give an empty string.
    /// </summary>
    internal static string GetDeclarationPrefix(ItemChoiceType1 type) => type switch
    {
        ItemChoiceType1.BOOL => "x",
        ItemChoiceType1.BYTE => "b",
        ItemChoiceType1.WORD => "w",
        ItemChoiceType1.DWORD => "dw",
        ItemChoiceType1.LWORD => "lw",
        ItemChoiceType1.SINT => "si",
        ItemChoiceType1.INT => "i",
        ItemChoiceType1.DINT => "di",
        ItemChoiceType1.LINT => "li",
        ItemChoiceType1.USINT => "usi",
        ItemChoiceType1.UINT => "ui",
        ItemChoiceType1.UDINT => "udi",
        ItemChoiceType1.ULINT => "uli",
        ItemChoiceType1.REAL => "r",
        ItemChoiceType1.LREAL => "lr",
        ItemChoiceType1.TIME => "tim",
        ItemChoiceType1.STRING => "str",
        ItemChoiceType1.WSTRING => "wstr",
        _ => string.Empty
    };

    internal static string GetDeclarationPrefix(PlcOpenSimpleDataTypes type) => GetDeclarationPrefix(Convert(type));

    /// <summary>
    /// Makes a name usable as a PLCopen identifier: every character other than an ASCII letter,
    /// digit or underscore becomes '_', and runs of underscores shrink to one, e.g. "Clamp 1-A"
    /// gives "Clamp_1_A".
    /// </summary>
    internal static string ToPlcOpenCompliantString(string name)
    {
        var sb = new StringBuilder(name.Length);
        foreach (char c in name)
        {
            char next = char.IsAsciiLetterOrDigit(c) ? c : '_';
            if (next == '_' && sb.Length > 0 && sb[^1] == '_')
            {
                continue;
            }

            sb.Append(next);
        }

        return sb.ToString();
    }
}
