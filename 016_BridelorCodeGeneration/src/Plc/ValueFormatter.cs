/*
 * Converts numbers and variable type information into the text written in PLC declarations.
 */
using Calsavex.PlcOpen.Definition;
using Bridelor.CodeGeneration.Plc.PlcOpenShema;
using System.Globalization;
using System.Text;

namespace Bridelor.CodeGeneration.Plc
{
    internal static class ValueFormatter
    {
        internal static string ToPlcCodeValue(double value)
        {
            // Invariant culture keeps a dot as the decimal separator, so 1.5 becomes "1.5" even
            // where the current culture would write "1,5".
            return value.ToString(CultureInfo.InvariantCulture);
        }

        internal static string ToPlcCodeValue(float value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        internal static string FormatDataType(VarInfo varInfo)
        {
            string dataTypeName = varInfo.DataType.ToString();
            if (varInfo.DataType == ItemChoiceType1.derived)
            {
                // Derived types are shown by their own type name with a (DERIVED) suffix instead
                // of the enum member name.
                dataTypeName = varInfo.NameDerivedType + "(DERIVED)";
            }

            if (varInfo.IsArray)
            {
                string elementTypeName = varInfo.DataType.ToString();
                if (varInfo.DataType == ItemChoiceType1.derived)
                {

                    elementTypeName = varInfo.NameDerivedType + "(DERIVED)";
                }

                StringBuilder arrayTypeName = new();
                // Levels are emitted from highest to lowest Level, outermost first: levels 1
                // (0..1) and 0 (0..2) on derived type Motor give "ARRAY [0 .. 1] OF ARRAY [0 .. 2]
                // OF Motor(DERIVED)".
                foreach (var item in varInfo.ArrayLevel.OrderByDescending(item => item.Level))
                {
                    arrayTypeName.Append($"ARRAY [{item.LowerLimit} .. {item.UpperLimit}] OF ");
                }
                arrayTypeName.Append(elementTypeName);
                dataTypeName = arrayTypeName.ToString();
            }
            return dataTypeName;
        }
    }
}
