/*
 * Holds three identifiers: a project configuration, a function instance collection and a function
 * composition instance collection. They are read-only and can only be set once, through the static
 * Create factory, because the constructor is private.
 */
namespace GarreZa.Driver.Instance.Model;

using Bridelor.Project.Model.Ids;

public class FunctionCollectionProjectInfo
{
    public FunctionCompositionInstanceCollectionId CompositionInstanceCollectionId { get; }
    public ProjectConfigurationId ProjectConfigurationId { get; }
    public FunctionInstanceCollectionId CollectionId { get; }

    private FunctionCollectionProjectInfo(
        ProjectConfigurationId projectConfigurationId,
        FunctionInstanceCollectionId collectionId,
        FunctionCompositionInstanceCollectionId compositionInstanceCollectionId)
    {
        ProjectConfigurationId = projectConfigurationId;
        CollectionId = collectionId;
        CompositionInstanceCollectionId = compositionInstanceCollectionId;
    }

    /// <summary>
    /// Passes its arguments to the private constructor unchecked, so whatever values are given are
    /// stored as they are.
    /// </summary>
    public static FunctionCollectionProjectInfo Create(
        ProjectConfigurationId projectConfigurationId,
        FunctionInstanceCollectionId collectionId,
        FunctionCompositionInstanceCollectionId compositionInstanceCollectionId)
    {
        return new FunctionCollectionProjectInfo(projectConfigurationId, collectionId, compositionInstanceCollectionId);
    }
}
