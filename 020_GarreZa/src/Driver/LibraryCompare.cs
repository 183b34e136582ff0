/*
 * Finds what an old function library had that a new version of it lacks. Compare matches templates
 * by id. An old template with no counterpart is recorded as deleted. For a template present in
 * both versions, GetDeletedConnections collects the connection point ids that the new version
 * dropped. Templates or points added in the new version are never reported.
 */
using System.Collections.Generic;
using System.Linq;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace GarreZa.Driver;

internal static class LibraryCompare
{
    public static LibraryCompareResult Compare(FunctionLibraryInstanceDto oldLib, FunctionLibraryInstanceDto newLib)
    {
        LibraryCompareResult result = new LibraryCompareResult();

        // ToDictionary throws if the new library contains two templates with the same id.
        var newLibraryTemplates = newLib.Templates.ToDictionary(lib => lib.Id);

        foreach (FunctionTemplateDto functionTemplateDto in oldLib.Templates)
        {
            if (!newLibraryTemplates.ContainsKey(functionTemplateDto.Id))
            {
                result.Add(functionTemplateDto.Id);
            }
            else
            {
                // For example, old points {A,B,C} against new {A,C} give {B}; an empty set is
                // discarded by the result.
                result.Add(functionTemplateDto.Id, GetDeletedConnections(functionTemplateDto, newLibraryTemplates[functionTemplateDto.Id]));
            }
        }

        return result;
    }

    public static HashSet<FunctionConnectionPointId> GetDeletedConnections(FunctionTemplateDto oldTemplate, FunctionTemplateDto newTemplate)
    {
        HashSet<FunctionConnectionPointId> result = new HashSet<FunctionConnectionPointId>();

        // This lookup also throws on duplicate connection point ids in the new template.
        var newTemplateConnectionPoints = newTemplate.ConnectionPoints.ToDictionary(lib => lib.Id);

        foreach (var oldTemplateConnectionPoint in oldTemplate.ConnectionPoints)
        {
            if (!newTemplateConnectionPoints.ContainsKey(oldTemplateConnectionPoint.Id) &&
                !result.Contains(oldTemplateConnectionPoint.Id))
            {
                result.Add(oldTemplateConnectionPoint.Id);
            }
        }

        return result;
    }
}
