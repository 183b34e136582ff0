/*
 * Gathers one plant's code-generation lookup data: parameters, cross-sequence connections, and
 * function templates, lite templates, structs, compositions and interfaces. The Create overloads
 * are the only way in; each passes its lists to the private constructor and fills any list it does
 * not take with an empty one. The constructor turns each function list into a dictionary keyed by
 * Id. It also builds a zone-to-variable-name map from the cross-sequence connections, so callers
 * can look a name up by zone instead of scanning the connection list.
 */
using Bridelor.CodeGeneration.Plc.Helper;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.ProjectItems;

namespace Bridelor.CodeGeneration.CodeGeneration;

/// <summary>
/// Holds the lookup tables that code generation reads for one plant; all tables are filled once, in
/// the constructor.
/// </summary>
internal class PlantOverviewInfo
{
    /// <summary>
    /// Stores the parameter dictionary and connection list as given, without copying them. Each
    /// function list becomes a new dictionary, so later changes to those lists do not show up here.
    /// </summary>
    private PlantOverviewInfo(
        Dictionary<ParameterId, CodeGenInfoParameter> allPlantParameter,
        List<CodeGenCrossSequence> crossSequenceConnectionInfos,
        List<FunctionTemplateDto> plantFunctionTemplates,
        List<FunctionTemplateDto> plantFunctionLiteTemplates,
        List<FunctionStructDto> plantFunctionStructs,
        List<FunctionCompositionDto> functionCompositionReferences,
        List<FunctionInterfaceDto> functionInterfaceReferences)
    {
        AllPlantParameter = allPlantParameter;
        CrossSequenceConnectionInfos = crossSequenceConnectionInfos;
        // Built from the connection list above, so the name map and CrossSequenceConnectionInfos
        // describe the same connections.
        CrossSequenceVariableNames = CreateCsVariableNames(crossSequenceConnectionInfos);
        // ToDictionary throws an ArgumentException if two items share an Id, so a plant with
        // duplicate ids in any of these five lists cannot be built.
        FunctionTemplates = plantFunctionTemplates.ToDictionary(item => item.Id);
        FunctionLiteTemplates = plantFunctionLiteTemplates.ToDictionary(item => item.Id);
        FunctionStructs = plantFunctionStructs.ToDictionary(item => item.Id);
        FunctionCompositions = functionCompositionReferences.ToDictionary(item => item.Id);
        FunctionInterfaces = functionInterfaceReferences.ToDictionary(item => item.Id);
    }

    public Dictionary<ParameterId, CodeGenInfoParameter> AllPlantParameter { get; private set; }
    public List<CodeGenCrossSequence> CrossSequenceConnectionInfos { get; private set; }
    /// <summary>
    /// Maps every zone named by any connection, as sender or receiver setter or getter, to that
    /// connection's variable name.
    /// </summary>
    public Dictionary<ZoneId, String> CrossSequenceVariableNames { get; private set; }
    public Dictionary<FunctionTemplateId, FunctionTemplateDto> FunctionTemplates { get; private set; }
    public Dictionary<FunctionTemplateId, FunctionTemplateDto> FunctionLiteTemplates { get; private set; }
    public Dictionary<FunctionStructId, FunctionStructDto> FunctionStructs { get; private set; }

    public Dictionary<FunctionCompositionId, FunctionCompositionDto> FunctionCompositions { get; }

    public Dictionary<FunctionInterfaceId, FunctionInterfaceDto> FunctionInterfaces { get; }

    /// <summary>
    /// Adds four zones per connection and skips any zone already present, so the first connection
    /// that names a zone decides its name. For example, if connection A has sender setter Z1 and
    /// name "a", and a later connection B has receiver getter Z1 and name "b", then Z1 maps to "a".
    /// An empty connection list gives an empty map.
    /// </summary>
    private Dictionary<ZoneId, String> CreateCsVariableNames(List<CodeGenCrossSequence> crossSequenceConnectionInfos)
    {
        var dict = new Dictionary<ZoneId, String>();
        foreach (var each in crossSequenceConnectionInfos)
        {
            // The ContainsKey check is needed because Add throws on a duplicate key. Without it,
            // two roles of one connection sharing a zone, or two connections sharing a zone, would
            // throw.
            if (dict.ContainsKey(each.SenderSetterSystemZoneId) == false)
                dict.Add(each.SenderSetterSystemZoneId, each.VariableName);

            if (dict.ContainsKey(each.SenderGetterSystemZoneId) == false)
                dict.Add(each.SenderGetterSystemZoneId, each.VariableName);

            if (dict.ContainsKey(each.ReceiverSetterSystemZoneId) == false)
                dict.Add(each.ReceiverSetterSystemZoneId, each.VariableName);

            if (dict.ContainsKey(each.ReceiverGetterSystemZoneId) == false)
                dict.Add(each.ReceiverGetterSystemZoneId, each.VariableName);
        }

        return dict;
    }

    /// <summary>
    /// Used when only function templates are known; the lite templates, structs, compositions and
    /// interfaces become empty dictionaries rather than null.
    /// </summary>
    public static PlantOverviewInfo Create(
        Dictionary<ParameterId, CodeGenInfoParameter> allPlantParameter,
        List<CodeGenCrossSequence> crossSequenceConnectionInfos,
        List<FunctionTemplateDto> plantFunctionTemplates)
    {
        var plantFunctionLiteTemplates = new List<FunctionTemplateDto>();
        var functionStructs = new List<FunctionStructDto>();
        var functionCompositionReferences = new List<FunctionCompositionDto>();
        var functionInterfaceReferences = new List<FunctionInterfaceDto>();
        return new PlantOverviewInfo(allPlantParameter, crossSequenceConnectionInfos, plantFunctionTemplates, plantFunctionLiteTemplates, functionStructs, functionCompositionReferences, functionInterfaceReferences);
    }

    /// <summary>
    /// Like the overload above but also takes lite templates; structs, compositions and interfaces
    /// stay empty.
    /// </summary>
    public static PlantOverviewInfo Create(
        Dictionary<ParameterId, CodeGenInfoParameter> allPlantParameter,
        List<CodeGenCrossSequence> crossSequenceConnectionInfos,
        List<FunctionTemplateDto> plantFunctionTemplates,
        List<FunctionTemplateDto> plantFunctionLiteTemplates)
    {
        var functionStructs = new List<FunctionStructDto>();
        var functionCompositionReferences = new List<FunctionCompositionDto>();
        var functionInterfaceReferences = new List<FunctionInterfaceDto>();
        return new PlantOverviewInfo(allPlantParameter, crossSequenceConnectionInfos, plantFunctionTemplates, plantFunctionLiteTemplates, functionStructs, functionCompositionReferences, functionInterfaceReferences);
    }


    /// <summary>
    /// Adds structs to the previous overload; compositions and interfaces stay empty.
    /// </summary>
    public static PlantOverviewInfo Create(
        Dictionary<ParameterId, CodeGenInfoParameter> allPlantParameter,
        List<CodeGenCrossSequence> crossSequenceConnectionInfos, 
        List<FunctionTemplateDto> plantFunctionTemplates, 
        List<FunctionTemplateDto> plantFunctionLiteTemplates,
        List<FunctionStructDto> plantFunctionStructs)
    {
        var functionCompositionReferences = new List<FunctionCompositionDto>();
        var functionInterfaceReferences = new List<FunctionInterfaceDto>();
        return new PlantOverviewInfo(allPlantParameter, crossSequenceConnectionInfos, plantFunctionTemplates, plantFunctionLiteTemplates, plantFunctionStructs, functionCompositionReferences, functionInterfaceReferences);
    }

    /// <summary>
    /// Takes all five function lists from the plant's reference collections, so only this overload
    /// can fill the compositions and interfaces.
    /// </summary>
    public static PlantOverviewInfo Create(
        Dictionary<ParameterId, CodeGenInfoParameter> allPlantParameter,
        List<CodeGenCrossSequence> crossSequenceConnectionInfos,
        ProjectItemCollectionPlant plant)
    {
        return new PlantOverviewInfo(allPlantParameter, crossSequenceConnectionInfos, plant.FunctionReferences, plant.FunctionLiteReferences, plant.FunctionStructsReferences, plant.FunctionCompositionReferences, plant.FunctionInterfaceReferences);
    }

    /// <summary>
    /// Takes no function data; all five function dictionaries are empty, and only the parameters
    /// and cross-sequence names are set.
    /// </summary>
    public static PlantOverviewInfo Create(
        Dictionary<ParameterId, CodeGenInfoParameter> allPlantParameter,
        List<CodeGenCrossSequence> crossSequenceConnectionInfos)
    {
        var FunctionTemplates = new List<FunctionTemplateDto>();
        var FunctionLiteTemplates = new List<FunctionTemplateDto>();
        var functionStructs = new List<FunctionStructDto>();
        var functionCompositionReferences = new List<FunctionCompositionDto>();
        var functionInterfaceReferences = new List<FunctionInterfaceDto>();
        return new PlantOverviewInfo(allPlantParameter, crossSequenceConnectionInfos, FunctionTemplates, FunctionLiteTemplates, functionStructs, functionCompositionReferences, functionInterfaceReferences);
    }
}
