/*
 * Pairs a function connection point DTO with its group collection, so a property view's
 * InitializeAsync receives both as one value; both are fixed at creation.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace GarreZa.Driver.DriverEditor.View.PropertyViews;

/// <summary>
/// Represents the data relevant for the function point property view.
/// </summary>
internal class FunctionPointPropertyViewRelevantData
{
    private FunctionPointPropertyViewRelevantData(FunctionConnectionPointDefinitionDto data, GroupInfoCollectionId groupCollection)
    {
        Data = data;
        GroupCollection = groupCollection;
    }

    public FunctionConnectionPointDefinitionDto Data { get; }

    public GroupInfoCollectionId GroupCollection { get; }

    /// <summary>
    /// The constructor is private, so Create is the only way to build an instance.
    /// </summary>
    public static FunctionPointPropertyViewRelevantData Create(FunctionConnectionPointDefinitionDto data, GroupInfoCollectionId groupCollection)
    {
        return new FunctionPointPropertyViewRelevantData(data, groupCollection);
    }
}
