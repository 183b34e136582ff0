/*
 * Translates in both directions between project item type ids and item storage subtype ids through
 * two static lookup tables. It also declares storage entities for resources and resource
 * collections. The forward table serves Map(ProjectItemTypeId) and IsStorageType, and the reverse
 * table serves Map(ItemStorageSubTypeId). The static initializer fills both tables before first
 * use. They must stay exact mirrors of each other, because nothing keeps them in step. Resource
 * and ResourceCollection are property-based entities whose storage id is their own typed Id.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Calsavex.Shared.Storage;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.WellKnownIds;

namespace Bridelor.Project.Storage;

public static class ProjectItemStorageTypeMapper
{
    /// <summary>
    /// Uses the dictionary indexer, so a project item type without a storage subtype throws
    /// KeyNotFoundException. Callers that may pass such a type should check IsStorageType first.
    /// For example, WellKnownProjectItemTypes.Notes yields
    /// WellKnownProjectItemStorageSubTypes.Notes.
    /// </summary>
    public static ItemStorageSubTypeId Map(ProjectItemTypeId key)
    {
        return _projectItemAsKey[key];
    }

    /// <summary>
    /// Only looks at the forward table, so a type counts as stored exactly when it has a row there.
    /// The reverse direction has no matching check, so an unknown subtype passed to the other Map
    /// overload throws.
    /// </summary>
    public static bool IsStorageType(ProjectItemTypeId key)
    {
        return _projectItemAsKey.ContainsKey(key);
    }

    /// <summary>
    /// Reverse lookup. For round trips to hold, every row here must be the swap of a row in the
    /// forward table. For example, FunctionTemplate maps back to FunctionTemplateCollection.
    /// </summary>
    public static ProjectItemTypeId Map(ItemStorageSubTypeId key)
    {
        return _storageItemAsKey[key];
    }

    /// <summary>
    /// Forward table with 32 rows. Most names match on both sides, but some pairs differ.
    /// FunctionTemplateCollection, FunctionInterfaceCollection, FunctionStructCollection and
    /// FunctionCompositionCollection map to subtypes without the Collection suffix, and
    /// GroupCollection maps to GroupInfoCollection. The collection initializer calls Add, so a
    /// repeated key throws ArgumentException during type initialization. That surfaces as
    /// TypeInitializationException on the first use of the class.
    /// </summary>
    private static Dictionary<ProjectItemTypeId, ItemStorageSubTypeId> _projectItemAsKey = new Dictionary<ProjectItemTypeId, ItemStorageSubTypeId>
    {
        { WellKnownProjectItemTypes.LicenseInformation, WellKnownProjectItemStorageSubTypes.LicenseInformation },
        { WellKnownProjectItemTypes.HmiInfo, WellKnownProjectItemStorageSubTypes.HmiInfo },
        { WellKnownProjectItemTypes.HmiSettings, WellKnownProjectItemStorageSubTypes.HmiSettings },
        { WellKnownProjectItemTypes.HmiPages, WellKnownProjectItemStorageSubTypes.HmiPages },
        { WellKnownProjectItemTypes.TargetSystemInfo, WellKnownProjectItemStorageSubTypes.TargetSystemInfo },
        { WellKnownProjectItemTypes.Notes, WellKnownProjectItemStorageSubTypes.Notes },
        { WellKnownProjectItemTypes.PlantInfo, WellKnownProjectItemStorageSubTypes.PlantInfo },
        { WellKnownProjectItemTypes.CmzCollection, WellKnownProjectItemStorageSubTypes.CmzCollection },
        { WellKnownProjectItemTypes.ParameterCollection, WellKnownProjectItemStorageSubTypes.ParameterCollection },
        { WellKnownProjectItemTypes.ParameterListCollection, WellKnownProjectItemStorageSubTypes.ParameterListCollection },
        { WellKnownProjectItemTypes.HwZoneInfo, WellKnownProjectItemStorageSubTypes.HwZoneInfo },
        { WellKnownProjectItemTypes.SequenceInfo, WellKnownProjectItemStorageSubTypes.SequenceInfo },
        { WellKnownProjectItemTypes.LogicDiagram, WellKnownProjectItemStorageSubTypes.LogicDiagram },
        { WellKnownProjectItemTypes.FunctionInstanceCollection, WellKnownProjectItemStorageSubTypes.FunctionInstanceCollection },
        { WellKnownProjectItemTypes.FunctionTemplateCollection, WellKnownProjectItemStorageSubTypes.FunctionTemplate },
        { WellKnownProjectItemTypes.FunctionInterfaceCollection, WellKnownProjectItemStorageSubTypes.FunctionInterface },
        { WellKnownProjectItemTypes.FunctionStructCollection, WellKnownProjectItemStorageSubTypes.FunctionStruct },
        { WellKnownProjectItemTypes.FunctionCompositionCollection, WellKnownProjectItemStorageSubTypes.FunctionComposition },
        { WellKnownProjectItemTypes.FunctionCompositionInstanceCollection, WellKnownProjectItemStorageSubTypes.FunctionCompositionInstanceCollection },
        { WellKnownProjectItemTypes.FunctionCompositionInstance, WellKnownProjectItemStorageSubTypes.FunctionCompositionInstance },
        { WellKnownProjectItemTypes.ZoneOperandCollection, WellKnownProjectItemStorageSubTypes.ZoneOperandCollection },
        { WellKnownProjectItemTypes.Interlocks, WellKnownProjectItemStorageSubTypes.Interlocks },
        { WellKnownProjectItemTypes.ZoneCollection, WellKnownProjectItemStorageSubTypes.ZoneCollection },
        { WellKnownProjectItemTypes.StepCollection, WellKnownProjectItemStorageSubTypes.StepCollection },
        { WellKnownProjectItemTypes.LocalizationCollection, WellKnownProjectItemStorageSubTypes.LocalizationCollection },
        { WellKnownProjectItemTypes.GenerationSettings, WellKnownProjectItemStorageSubTypes.GenerationSettings },
        { WellKnownProjectItemTypes.ProjectConfiguration, WellKnownProjectItemStorageSubTypes.ProjectConfiguration },
        { WellKnownProjectItemTypes.ImageDescriptions, WellKnownProjectItemStorageSubTypes.ImageDescriptions },
        { WellKnownProjectItemTypes.ReferenceDescriptionCollection, WellKnownProjectItemStorageSubTypes.ReferenceDescriptionCollection },
        { WellKnownProjectItemTypes.GroupCollection, WellKnownProjectItemStorageSubTypes.GroupInfoCollection },
        { WellKnownProjectItemTypes.ProcessValueConnectionCollection, WellKnownProjectItemStorageSubTypes.ProcessValueConnectionCollection },
        { WellKnownProjectItemTypes.FunctionLibraryInfo, WellKnownProjectItemStorageSubTypes.FunctionLibraryInfo },
    };

    /// <summary>
    /// Mirror of the forward table. Adding a new item type means adding a row to both tables, in
    /// swapped order, or one direction of Map will throw for it. Two item types sharing one subtype
    /// would collide here as a duplicate key.
    /// </summary>
    private static Dictionary<ItemStorageSubTypeId, ProjectItemTypeId> _storageItemAsKey = new Dictionary<ItemStorageSubTypeId, ProjectItemTypeId>
    {
        { WellKnownProjectItemStorageSubTypes.LicenseInformation, WellKnownProjectItemTypes.LicenseInformation },
        { WellKnownProjectItemStorageSubTypes.HmiInfo, WellKnownProjectItemTypes.HmiInfo },
        { WellKnownProjectItemStorageSubTypes.HmiSettings, WellKnownProjectItemTypes.HmiSettings },
        { WellKnownProjectItemStorageSubTypes.HmiPages, WellKnownProjectItemTypes.HmiPages },
        { WellKnownProjectItemStorageSubTypes.TargetSystemInfo, WellKnownProjectItemTypes.TargetSystemInfo },
        { WellKnownProjectItemStorageSubTypes.Notes, WellKnownProjectItemTypes.Notes },
        { WellKnownProjectItemStorageSubTypes.PlantInfo, WellKnownProjectItemTypes.PlantInfo },
        { WellKnownProjectItemStorageSubTypes.CmzCollection, WellKnownProjectItemTypes.CmzCollection },
        { WellKnownProjectItemStorageSubTypes.ParameterCollection, WellKnownProjectItemTypes.ParameterCollection },
        { WellKnownProjectItemStorageSubTypes.ParameterListCollection, WellKnownProjectItemTypes.ParameterListCollection },
        { WellKnownProjectItemStorageSubTypes.HwZoneInfo, WellKnownProjectItemTypes.HwZoneInfo },
        { WellKnownProjectItemStorageSubTypes.SequenceInfo, WellKnownProjectItemTypes.SequenceInfo },
        { WellKnownProjectItemStorageSubTypes.LogicDiagram, WellKnownProjectItemTypes.LogicDiagram },
        { WellKnownProjectItemStorageSubTypes.FunctionInstanceCollection, WellKnownProjectItemTypes.FunctionInstanceCollection },
        { WellKnownProjectItemStorageSubTypes.FunctionTemplate, WellKnownProjectItemTypes.FunctionTemplateCollection },
        { WellKnownProjectItemStorageSubTypes.FunctionInterface, WellKnownProjectItemTypes.FunctionInterfaceCollection },
        { WellKnownProjectItemStorageSubTypes.FunctionStruct, WellKnownProjectItemTypes.FunctionStructCollection },
        { WellKnownProjectItemStorageSubTypes.FunctionComposition, WellKnownProjectItemTypes.FunctionCompositionCollection },
        { WellKnownProjectItemStorageSubTypes.FunctionCompositionInstanceCollection, WellKnownProjectItemTypes.FunctionCompositionInstanceCollection },
        { WellKnownProjectItemStorageSubTypes.FunctionCompositionInstance, WellKnownProjectItemTypes.FunctionCompositionInstance },
        { WellKnownProjectItemStorageSubTypes.ZoneOperandCollection, WellKnownProjectItemTypes.ZoneOperandCollection },
        { WellKnownProjectItemStorageSubTypes.Interlocks, WellKnownProjectItemTypes.Interlocks },
        { WellKnownProjectItemStorageSubTypes.ZoneCollection, WellKnownProjectItemTypes.ZoneCollection },
        { WellKnownProjectItemStorageSubTypes.StepCollection, WellKnownProjectItemTypes.StepCollection },
        { WellKnownProjectItemStorageSubTypes.LocalizationCollection, WellKnownProjectItemTypes.LocalizationCollection },
        { WellKnownProjectItemStorageSubTypes.GenerationSettings, WellKnownProjectItemTypes.GenerationSettings },
        { WellKnownProjectItemStorageSubTypes.ProjectConfiguration, WellKnownProjectItemTypes.ProjectConfiguration },
        { WellKnownProjectItemStorageSubTypes.ImageDescriptions, WellKnownProjectItemTypes.ImageDescriptions },
        { WellKnownProjectItemStorageSubTypes.ReferenceDescriptionCollection, WellKnownProjectItemTypes.ReferenceDescriptionCollection },
        { WellKnownProjectItemStorageSubTypes.GroupInfoCollection, WellKnownProjectItemTypes.GroupCollection },
        { WellKnownProjectItemStorageSubTypes.ProcessValueConnectionCollection, WellKnownProjectItemTypes.ProcessValueConnectionCollection },
        { WellKnownProjectItemStorageSubTypes.FunctionLibraryInfo, WellKnownProjectItemTypes.FunctionLibraryInfo },
    };
}

/// <summary>
/// Entity for a single resource. The constructor sets Version to "1.0.0" before any other property
/// is assigned.
/// </summary>
internal class Resource : PropertyBasedEntity
{
    public Resource()
    {
        Version = "1.0.0";
    }

    /// <summary>
    /// Marked JsonIgnore because it only exposes Id through the base-class contract. Id is
    /// serialized on its own, so without the attribute the same value would be stored twice.
    /// </summary>
    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => Id;

    public ResourceId Id { get; set; }

    /// <summary>
    /// The date is kept as a string, so its format is whatever the writer chose. Nothing here
    /// parses it.
    /// </summary>
    public string LastUpdateDateAsString { get; set; }

    public string Name { get; set; }

    public string Description { get; set; }
}

/// <summary>
/// Same shape as Resource, but keyed by ResourceCollectionId and without the date string.
/// </summary>
internal class ResourceCollection : PropertyBasedEntity
{
    public ResourceCollection()
    {
        Version = "1.0.0";
    }

    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => Id;

    public ResourceCollectionId Id { get; set; }

    public string Name { get; set; }

    public string Description { get; set; }
}
