/*
 * Gives display names and descriptions for project item types. Each one comes from a localized
 * resource when the type has an entry, and from the caller's fallback text when it does not. The
 * two lookups use separate tables with different keys, so a type can get a resource name but only
 * a fallback description, or the other way round. Both tables are fixed once built, and the
 * lookups only read them.
 */
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.WellKnownIds;
using SolutionExplorerResources = GarreZa.Pages.SolutionExplorer.SolutionExplorerResources;

namespace GarreZa.Pages.SolutionExplorer.View;

internal static class SolutionExplorerTextHelper
{
    /// <summary>
    /// Resource names by type. The resource properties are read once, when the class is first used,
    /// and the strings are stored, so every later call returns those stored strings.
    /// ZoneOperandCollection is keyed here, while Descriptions uses ZoneCollection for the system
    /// layer text.
    /// </summary>
    private static readonly Dictionary<ProjectItemTypeId, string> Names =
        new Dictionary<ProjectItemTypeId, string>
        {
            { WellKnownProjectItemTypes.ParameterCollection, SolutionExplorerResources.SolutionExplorerTextHelper_ParameterCollection_Name },
            { WellKnownProjectItemTypes.ZoneOperandCollection, SolutionExplorerResources.SolutionExplorerTextHelper_TreeView_SystemLayer },
            { WellKnownProjectItemTypes.TargetSystemInfo, SolutionExplorerResources.SolutionExplorerTextHelper_TreeView_TargetSystem },
            { WellKnownProjectItemTypes.GenerationSettings, SolutionExplorerResources.SolutionExplorerTextHelper_TreeView_GenerationSettings },
            { WellKnownProjectItemTypes.LogicDiagram, SolutionExplorerResources.SolutionExplorerTextHelper_TreeView_LogicLayer },
            { WellKnownProjectItemTypes.HmiInfo, SolutionExplorerResources.SolutionExplorerTextHelper_TreeView_HMI },
            { WellKnownProjectItemTypes.HmiSettings, SolutionExplorerResources.SolutionExplorerTextHelper_TreeView_HMISettings },
            { WellKnownProjectItemTypes.LocalizationCollection, SolutionExplorerResources.SolutionExplorerTextHelper_TreeView_Localization },
            { WellKnownProjectItemTypes.HmiPages, SolutionExplorerResources.SolutionExplorerTextHelper_TreeView_HMIPages },
            { WellKnownProjectItemTypes.FunctionInstanceCollection, SolutionExplorerResources.SolutionExplorerTextHelper_TreeView_Driver },
            { WellKnownProjectItemTypes.Interlocks, SolutionExplorerResources.SolutionExplorerTextHelper_TreeView_Interlocks },
            { WellKnownProjectItemTypes.Notes, SolutionExplorerResources.SolutionExplorerTextHelper_TreeView_Notes },
            { WellKnownProjectItemTypes.ImageDescriptions, SolutionExplorerResources.SolutionExplorerView_Images },
            { WellKnownProjectItemTypes.ReferenceDescriptionCollection, SolutionExplorerResources.SolutionExplorerView_References },
            { WellKnownProjectItemTypes.GroupCollection, SolutionExplorerResources.SolutionExplorerTextHelper_TreeView_GroupInfo },
            { WellKnownProjectItemTypes.ProcessValueConnectionCollection, SolutionExplorerResources.SolutionExplorerView_ProcessValueConnections },
        };

    /// <summary>
    /// Resource descriptions by type. It holds every type in Names except ZoneOperandCollection,
    /// plus ZoneCollection and the four collections for templates, interfaces, structs and
    /// compositions. For references, images and process value connections, the description uses the
    /// same resource string as the name.
    /// </summary>
    private static readonly Dictionary<ProjectItemTypeId, string> Descriptions =
        new Dictionary<ProjectItemTypeId, string>
        {
            { WellKnownProjectItemTypes.ParameterCollection, SolutionExplorerResources.SolutionExplorerTextHelper_ParameterCollection_Description },
            { WellKnownProjectItemTypes.ZoneCollection, SolutionExplorerResources.SolutionExplorerTextHelper_TreeViewDescription_SystemLayer },
            { WellKnownProjectItemTypes.TargetSystemInfo, SolutionExplorerResources.SolutionExplorerTextHelper_TreeViewDescription_TargetSystem },
            { WellKnownProjectItemTypes.GenerationSettings, SolutionExplorerResources.SolutionExplorerTextHelper_TreeViewDescription_GenerationSettings },
            { WellKnownProjectItemTypes.LogicDiagram, SolutionExplorerResources.SolutionExplorerTextHelper_TreeViewDescription_LogicLayer },
            { WellKnownProjectItemTypes.HmiInfo, SolutionExplorerResources.SolutionExplorerTextHelper_TreeViewDescription_HMI },
            { WellKnownProjectItemTypes.HmiSettings, SolutionExplorerResources.SolutionExplorerTextHelper_TreeViewDescription_HMISettings },
            { WellKnownProjectItemTypes.LocalizationCollection, SolutionExplorerResources.SolutionExplorerTextHelper_TreeViewDescription_Localization },
            { WellKnownProjectItemTypes.HmiPages, SolutionExplorerResources.SolutionExplorerTextHelper_TreeViewDescription_HMIPages },
            { WellKnownProjectItemTypes.FunctionInstanceCollection, SolutionExplorerResources.SolutionExplorerTextHelper_TreeViewDescription_FunctionLayer },
            { WellKnownProjectItemTypes.Interlocks, SolutionExplorerResources.SolutionExplorerTextHelper_TreeViewDescription_Interlocks },
            { WellKnownProjectItemTypes.ReferenceDescriptionCollection, SolutionExplorerResources.SolutionExplorerView_References },
            { WellKnownProjectItemTypes.ImageDescriptions, SolutionExplorerResources.SolutionExplorerView_Images },
            { WellKnownProjectItemTypes.ProcessValueConnectionCollection, SolutionExplorerResources.SolutionExplorerView_ProcessValueConnections },
            { WellKnownProjectItemTypes.Notes, SolutionExplorerResources.SolutionExplorerTextHelper_TreeViewDescription_Notes },
            { WellKnownProjectItemTypes.GroupCollection, SolutionExplorerResources.SolutionExplorerTextHelper_TreeViewDescription_GroupInfo },
            { WellKnownProjectItemTypes.FunctionTemplateCollection, SolutionExplorerResources.SolutionExplorerTextHelper_TreeViewDescription_FunctionTemplates },
            { WellKnownProjectItemTypes.FunctionInterfaceCollection, SolutionExplorerResources.SolutionExplorerTextHelper_TreeViewDescription_FunctionInterface },
            { WellKnownProjectItemTypes.FunctionStructCollection, SolutionExplorerResources.SolutionExplorerTextHelper_TreeViewDescription_FunctionStruct },
            { WellKnownProjectItemTypes.FunctionCompositionCollection, SolutionExplorerResources.SolutionExplorerTextHelper_TreeViewDescription_FunctionComposition },
        };

    /// <summary>
    /// Returns the resource name when the type has one, and otherwise returns defaultName
    /// unchanged, even if it is null or empty. For example, FunctionTemplateCollection has no Names
    /// entry, so GetName with that type and the fallback Templates returns Templates.
    /// </summary>
    public static string GetName(ProjectItemTypeId type, string defaultName)
    {
        if (Names.ContainsKey(type))
        {
            return Names[type];
        }

        return defaultName;
    }

    /// <summary>
    /// Follows the same pattern over Descriptions. ZoneCollection gets the system layer
    /// description, while ZoneOperandCollection gets defaultDescription back, the reverse of what
    /// GetName does for those two types.
    /// </summary>
    public static string GetDescription(ProjectItemTypeId type, string defaultDescription)
    {
        if (Descriptions.ContainsKey(type))
        {
            return Descriptions[type];
        }

        return defaultDescription;
    }
}
