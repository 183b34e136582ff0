/*
 * Builds short texts for parameters: a name with its PLC type in brackets, and a header and
 * description pair whose header always joins the shared title and parent name, while the
 * description depends on the parent's kind.
 */
namespace GarreZa.Features.Parameters.Common.Model;

using System.Windows.Markup;

using Calsavex.PlcOpen.Types;
using Bridelor.Core;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using WellKnown = Bridelor.Project.Model.WellKnownIds.WellKnownProjectItemTypes;

internal static class ParameterDisplayHelper
{
    /// <summary>
    /// For a parameter named Speed of type INT the result is "Speed (INT) ", trailing space
    /// included.
    /// </summary>
    public static string GetDisplayTextShort(ParameterDto parameter)
    {
        string name = parameter.Name;
        object type = GetTypeText(parameter.PlcOpenType);

        return $"{name} ({type}) ";
    }

    static object GetTypeText(PlcOpenSimpleDataTypes plcOpenSimpleDataTypes)
    {
        return plcOpenSimpleDataTypes.ToString();
    }

    public static (string header, string description) GetHeaderInfo(ProjectItemTypeId parentTypeId, string parentName)
    {
        if (parentTypeId == WellKnown.HwZoneInfo)
        {
            return (
                ParametersResource.TitleParameter + " " + parentName,
                ParametersResource.DescriptionHwzParameter ?? ""
            );
        }
        else if (parentTypeId == WellKnown.PlantInfo)
        {
            return (
                ParametersResource.TitleParameter + " " + parentName,
                ParametersResource.DescriptionPlantParameter ?? ""
            );
        }

        // Any parent type other than hardware zone or plant falls back to the sequence
        // description, and a null resource string becomes empty.
        return (
            ParametersResource.TitleParameter + " " + parentName,
            ParametersResource.DescriptionSequenceParameter ?? ""
        );
    }
}
