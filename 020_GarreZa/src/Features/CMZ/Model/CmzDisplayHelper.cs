/*
 * Formats a CMZ entry as a one-line label made of its name, then its PLC-open type's enum name in
 * parentheses, ending with a trailing space.
 */
namespace GarreZa.Features.CMZ.Model
{
    internal static class CmzDisplayHelper
    {
        public static string GetDisplayTextShort(Bridelor.Project.Model.Dto.CmzDto cmz)
        {
            string name = cmz.Name;
            object type = GetTypeText(cmz.PlcOpenType);
            return $"{name} ({type}) ";
        }

        private static object GetTypeText(Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes plcOpenType)
        {
            return plcOpenType.ToString();
        }
    }
}
