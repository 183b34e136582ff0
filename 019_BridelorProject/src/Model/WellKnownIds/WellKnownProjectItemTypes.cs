/*
 * Defines a fixed set of ProjectItemTypeId values, each built once from a hard-coded GUID string
 * and exposed as a get-only static property. They are created during type initialization, and the
 * same value is returned on every read. These ids are a different type from the sub type ids in
 * WellKnownProjectItemStorageSubTypes, so the compiler keeps the two families apart even where
 * names match. Besides collection entries, the list names single-element kinds, folders, files and
 * several reference kinds, so it is wider than the sub type list. A malformed string here fails
 * initialization for the whole class, not just one property.
 */
using Bridelor.Project.Model.Ids;
using System;

namespace Bridelor.Project.Model.WellKnownIds;

public static class WellKnownProjectItemTypes
{
    /// <summary>
    /// Unknown wraps an ordinary non-empty GUID, not Guid.Empty. An id built from Guid.Empty
    /// therefore carries a different GUID from this one, and an unknown marker has to come from
    /// this property.
    /// </summary>
    public static ProjectItemTypeId Unknown { get; } = new ProjectItemTypeId(Guid.Parse("186162b5-2c0f-4d7c-b56e-cecd76cb7830"));

    /// <summary>
    /// The GUIDs of these two configuration ids differ from those of the same-named configuration
    /// sub types, so matching on the name does not give matching values.
    /// </summary>
    public static ProjectItemTypeId SolutionConfiguration { get; } = new ProjectItemTypeId(Guid.Parse("ba030e1f-8d45-47e6-8da8-16744b5a9584"));
    public static ProjectItemTypeId ProjectConfiguration { get; } = new ProjectItemTypeId(Guid.Parse("7e9f5430-93d1-456e-aa44-ca24a4677ed5"));

    public static ProjectItemTypeId LicenseInformation { get; } = new ProjectItemTypeId(Guid.Parse("48a53834-3742-4f54-bada-9d18dde0c966"));

    public static ProjectItemTypeId HmiInfo { get; } = new ProjectItemTypeId(Guid.Parse("be3d136b-8cbc-4f39-829a-71b7de6c2107"));
    public static ProjectItemTypeId HmiSettings { get; } = new ProjectItemTypeId(Guid.Parse("d60c309a-3203-42be-ae2e-a0f1d1b57128"));
    public static ProjectItemTypeId HmiPages { get; } = new ProjectItemTypeId(Guid.Parse("f7efb4ad-7d40-4fae-a677-7528296ae03e"));
    /// <summary>
    /// HmiCustomPage and HmiPluginPage have no same-named storage sub type. Only HmiPages has a
    /// counterpart in the sibling class.
    /// </summary>
    public static ProjectItemTypeId HmiCustomPage { get; } = new ProjectItemTypeId(Guid.Parse("29ef7e5d-ea6c-40b4-a028-c251179b4915"));
    public static ProjectItemTypeId HmiPluginPage { get; } = new ProjectItemTypeId(Guid.Parse("6fa1ad09-b504-4d93-bacd-e20fd3a3de2c"));

    public static ProjectItemTypeId TargetSystemInfo { get; } = new ProjectItemTypeId(Guid.Parse("89a82ab7-1bf5-4e9f-a62c-b8dc894b879a"));

    public static ProjectItemTypeId Notes { get; } = new ProjectItemTypeId(Guid.Parse("11793c5e-2f61-480c-8eae-bcf0547dc4a2"));
    public static ProjectItemTypeId PlantInfo { get; } = new ProjectItemTypeId(Guid.Parse("33865f98-0974-481a-809a-57b8c7db6230"));

    public static ProjectItemTypeId CmzCollection { get; } = new ProjectItemTypeId(Guid.Parse("75a9ff64-5b8d-4437-953a-d487b1d36012"));
    /// <summary>
    /// Collection kinds are paired with a separate element kind, such as CmzCollection with Cmz and
    /// ParameterCollection with Parameter. The pair has distinct GUIDs, so a test for one never
    /// matches the other. ParameterListCollection has no element entry.
    /// </summary>
    public static ProjectItemTypeId Cmz { get; } = new ProjectItemTypeId(Guid.Parse("21853041-873f-442b-93d2-7ebcf1d88fd5"));
    public static ProjectItemTypeId ParameterCollection { get; } = new ProjectItemTypeId(Guid.Parse("6ccf2d7e-8d63-4d6b-a9e5-8fcd8ff8f8a8"));
    public static ProjectItemTypeId Parameter { get; } = new ProjectItemTypeId(Guid.Parse("b720465f-42d8-46f4-abdb-510dc0783ed2"));
    public static ProjectItemTypeId ParameterListCollection { get; } = new ProjectItemTypeId(Guid.Parse("66ef169e-7e09-4c56-bd23-af0c1840df4a"));

    public static ProjectItemTypeId HwZoneInfo { get; } = new ProjectItemTypeId(Guid.Parse("c2576d4f-a280-4709-afbb-e577f344ee1b"));
    public static ProjectItemTypeId SequenceInfo { get; } = new ProjectItemTypeId(Guid.Parse("1e752ae5-1bba-4f76-a877-f83433382621"));

    public static ProjectItemTypeId LogicDiagram { get; } = new ProjectItemTypeId(Guid.Parse("c93c8ee8-e705-4d88-a97d-e30ac39257eb"));

    public static ProjectItemTypeId FunctionInstanceCollection { get; } = new ProjectItemTypeId(Guid.Parse("65901a1d-c4c4-44ac-95c1-bde456c1e79a"));
    /// <summary>
    /// FunctionInstance is the element kind for FunctionInstanceCollection.
    /// FunctionTemplateCollection has no sub type of that name; the sub type list instead names
    /// FunctionTemplate.
    /// </summary>
    public static ProjectItemTypeId FunctionInstance { get; } = new ProjectItemTypeId(Guid.Parse("ab60da34-3250-4489-82fe-eb5824f74ea3"));
    public static ProjectItemTypeId FunctionTemplateCollection { get; } = new ProjectItemTypeId(Guid.Parse("2ab36187-cb2d-42f6-bbcf-c04af9d19a99"));

    public static ProjectItemTypeId FunctionInterfaceCollection { get; } = new ProjectItemTypeId(Guid.Parse("bd4a224b-3937-451f-9e6f-4e800c3e9768"));
    public static ProjectItemTypeId FunctionStructCollection { get; } = new ProjectItemTypeId(Guid.Parse("8f8c6bda-55d3-453a-b8a7-85dcc7c074f4"));
    public static ProjectItemTypeId FunctionCompositionCollection { get; } = new ProjectItemTypeId(Guid.Parse("607d2f6b-a907-45d0-98aa-429a2a299eee"));
    /// <summary>
    /// FunctionCompositionInstanceCollection and FunctionCompositionInstance keep collection and
    /// single instance apart, as the sub type list does.
    /// </summary>
    public static ProjectItemTypeId FunctionCompositionInstanceCollection { get; } = new ProjectItemTypeId(Guid.Parse("3638d4f4-e797-49e5-bcf2-a93928612ee3"));
    public static ProjectItemTypeId FunctionCompositionInstance { get; } = new ProjectItemTypeId(Guid.Parse("08d017aa-4a8e-407f-8174-d023893918ff"));

    public static ProjectItemTypeId ZoneOperandCollection { get; } = new ProjectItemTypeId(Guid.Parse("87c0f482-8a9d-4619-8b7d-bceed1246515"));

    public static ProjectItemTypeId Interlocks { get; } = new ProjectItemTypeId(Guid.Parse("19509655-d783-443d-ad59-029844f53648"));
    public static ProjectItemTypeId ZoneCollection { get; } = new ProjectItemTypeId(Guid.Parse("e5915bdd-f451-4fed-87ba-0be700a712c8"));
    public static ProjectItemTypeId StepCollection { get; } = new ProjectItemTypeId(Guid.Parse("5c8918e5-3d9f-4187-92ba-9d7601adf641"));
    /// <summary>
    /// Step and Zone follow their collection entries as separate element ids, matching the Cmz and
    /// Parameter pairing above.
    /// </summary>
    public static ProjectItemTypeId Step { get; } = new ProjectItemTypeId(Guid.Parse("7c72c0cc-b2a7-4631-83fd-41abdec04e5f"));
    public static ProjectItemTypeId Zone { get; } = new ProjectItemTypeId(Guid.Parse("14666b6d-d114-4bf0-a5a3-3425db5d59b3"));

    public static ProjectItemTypeId LocalizationCollection { get; } = new ProjectItemTypeId(Guid.Parse("03b3cddc-b806-42c9-a7fd-890201fdfb35"));
    public static ProjectItemTypeId GenerationSettings { get; } = new ProjectItemTypeId(Guid.Parse("8c7095d2-77f9-4e69-a490-87c5c5955751"));

    public static ProjectItemTypeId ImageDescriptions { get; } = new ProjectItemTypeId(Guid.Parse("e287cbe6-917a-4d3b-a416-e2b070626c77"));
    public static ProjectItemTypeId ReferenceDescriptionCollection { get; } = new ProjectItemTypeId(Guid.Parse("d386a0f7-2062-4043-9c38-9eec957ffe9d"));
    /// <summary>
    /// ReferenceDescriptions plus one id per reference kind (Dll, Nuget, BridelorFunctionLibrary)
    /// let each kind be told apart by its type id alone. The storage sub type list has a single
    /// ReferenceDescription entry instead.
    /// </summary>
    public static ProjectItemTypeId ReferenceDescriptions { get; } = new ProjectItemTypeId(Guid.Parse("5774884c-1aca-461c-bfee-b7daacb1c63a"));
    public static ProjectItemTypeId ReferenceDescriptionDll { get; } = new ProjectItemTypeId(Guid.Parse("fbb336ab-45ab-414e-81cc-312cebc26185"));
    public static ProjectItemTypeId ReferenceDescriptionNuget { get; } = new ProjectItemTypeId(Guid.Parse("02c9cf65-20ec-4c72-89ad-4092e311f655"));
    public static ProjectItemTypeId ReferenceDescriptionBridelorFunctionLibrary { get; } = new ProjectItemTypeId(Guid.Parse("bdf2888a-6530-40e4-9978-14f4bca706e9"));

    /// <summary>
    /// GroupCollection has no same-named counterpart in the sub type list, which uses
    /// GroupInfoCollection.
    /// </summary>
    public static ProjectItemTypeId GroupCollection { get; } = new ProjectItemTypeId(Guid.Parse("a58f8e64-a2db-4678-a779-eac4828a526c"));
    public static ProjectItemTypeId ProcessValueConnectionCollection { get; } = new ProjectItemTypeId(Guid.Parse("47752f9c-3bcf-473a-887f-61b6715a937e"));
    public static ProjectItemTypeId ProcessValueConnection { get; } = new ProjectItemTypeId(Guid.Parse("62e61710-6706-4ff7-af3b-f69c49e58225"));

    /// <summary>
    /// FunctionTemplateEditor and FunctionTemplateInstance are separate from
    /// FunctionTemplateCollection. The interface, struct and composition entries below are
    /// single-item kinds whose collections are declared earlier.
    /// </summary>
    public static ProjectItemTypeId FunctionTemplateEditor { get; } = new ProjectItemTypeId(Guid.Parse("25969ff8-a286-4dfc-b677-9e1a6975b4fa"));
    public static ProjectItemTypeId FunctionTemplateInstance { get; } = new ProjectItemTypeId(Guid.Parse("e1835949-dd8c-4ec8-9941-beb605c2bc3c"));
    public static ProjectItemTypeId FunctionInterface { get; } = new ProjectItemTypeId(Guid.Parse("27f174cd-8ed3-4e30-9827-c2d49bf933ce"));
    public static ProjectItemTypeId FunctionStruct { get; } = new ProjectItemTypeId(Guid.Parse("80b6b289-6149-4152-b3bc-2301f71bf0f5"));
    public static ProjectItemTypeId FunctionComposition { get; } = new ProjectItemTypeId(Guid.Parse("16a143c9-3477-4313-8ef2-85de7c0fa355"));
    /// <summary>
    /// FunctionLibrary and FunctionLibraryInfo are distinct ids. Only FunctionLibraryInfo has a
    /// same-named storage sub type.
    /// </summary>
    public static ProjectItemTypeId FunctionLibrary { get; } = new ProjectItemTypeId(Guid.Parse("f691e73b-41fc-43ac-aecc-5a2cd85106bc"));

    /// <summary>
    /// SolutionFolder and Folder carry different GUIDs, so a check against Folder does not match
    /// SolutionFolder.
    /// </summary>
    public static ProjectItemTypeId SolutionFolder { get; } = new ProjectItemTypeId(Guid.Parse("4918e57c-68d3-4457-8cab-145a4792f4c7"));
    public static ProjectItemTypeId FunctionLibraryInfo { get; } = new ProjectItemTypeId(Guid.Parse("e4681ba4-6228-43cb-83b8-82ff6783ae34"));
    public static ProjectItemTypeId Folder { get; } = new ProjectItemTypeId(Guid.Parse("304a1355-32f4-4a8f-94ef-ba9662ace883"));
    /// <summary>
    /// Declaration order does not affect any value, so a new id can be added anywhere in the class
    /// as long as its GUID string parses.
    /// </summary>
    public static ProjectItemTypeId File { get; } = new ProjectItemTypeId(Guid.Parse("045c963e-e061-48b2-a9eb-5c65d65a7a3e"));

}
