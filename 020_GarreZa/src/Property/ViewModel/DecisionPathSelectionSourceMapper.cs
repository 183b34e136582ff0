using Bridelor.Project.Model.Types;

namespace GarreZa.Property.ViewModel;

/// <summary>
/// Maps the source of a decision path to the zone's decision criteria and to its label.
/// </summary>
internal static class DecisionPathSelectionSourceMapper
{
    internal static DecisionCriteria MapToCriteria(DecisionPathSelectionSource source) => source switch
    {
        DecisionPathSelectionSource.Parameter => DecisionCriteria.Parameter,
        DecisionPathSelectionSource.Variable => DecisionCriteria.Variable,
        _ => DecisionCriteria.Zone
    };

    /// <summary>
    /// A zone decides unless the criteria name a parameter or a variable.
    /// </summary>
    internal static DecisionPathSelectionSource MapToSource(DecisionCriteria criteria) => criteria switch
    {
        DecisionCriteria.Parameter => DecisionPathSelectionSource.Parameter,
        DecisionCriteria.Variable => DecisionPathSelectionSource.Variable,
        _ => DecisionPathSelectionSource.Zone
    };

    internal static string MapToLabel(DecisionPathSelectionSource source) => source switch
    {
        DecisionPathSelectionSource.Parameter => PropertyResource.DecisionPathView_ParameterName,
        DecisionPathSelectionSource.Variable => PropertyResource.DecisionPathView_VariableName,
        _ => PropertyResource.DecisionPathView_ZoneName
    };
}
