/*
 * Holds a fixed set of storage sub type ids. Each one is built once from a hard-coded GUID string
 * and exposed through a get-only static property. The properties have initializers and no setters,
 * so each value is created when the class is first initialized and the same value comes back on
 * every later read. No initializer reads another, so their order has no effect. If a GUID string
 * were malformed, Guid.Parse would throw during type initialization. That would surface as a
 * TypeInitializationException on the first access to any member, not only the broken one.
 */
using System;
using Calsavex.Shared.Storage;

namespace Bridelor.Project.Model.WellKnownIds;

public static class WellKnownProjectItemStorageSubTypes
{
    /// <summary>
    /// The GUID literal alone decides this id. Renaming the property leaves the value unchanged,
    /// while editing the string produces a different id.
    /// </summary>
    public static ItemStorageSubTypeId LicenseInformation { get; } = new(Guid.Parse("33788425-86c4-4f43-995a-9920fc23e037"));

    /// <summary>
    /// These Hmi entries and the same-named entries in WellKnownProjectItemTypes have different
    /// GUIDs and different id types. A sub type id therefore cannot stand in for the item type id
    /// of the same name.
    /// </summary>
    public static ItemStorageSubTypeId HmiInfo { get; } = new(Guid.Parse("e4091672-45ce-4512-8361-ad494c8890d7"));
    public static ItemStorageSubTypeId HmiSettings { get; } = new(Guid.Parse("8d612ce1-d043-49a4-9ad0-0a3b7ea86eb0"));
    public static ItemStorageSubTypeId HmiPages { get; } = new(Guid.Parse("de98a858-c7b0-4bfa-89b7-2a6a99031dbd"));
    public static ItemStorageSubTypeId TargetSystemInfo { get; } = new(Guid.Parse("82288356-a0d6-458f-bb4c-28776575121e"));
    public static ItemStorageSubTypeId Notes { get; } = new(Guid.Parse("4b8c9156-7064-4a96-b02f-577ffd4795bd"));
    public static ItemStorageSubTypeId PlantInfo { get; } = new(Guid.Parse("5c284f68-9f2e-4993-b1c0-40b2ae3b13b1"));

    /// <summary>
    /// Only collection-level entries appear here for these groups. There is no single Cmz or
    /// Parameter sub type beside them, unlike the item type list.
    /// </summary>
    public static ItemStorageSubTypeId CmzCollection { get; } = new(Guid.Parse("743f0f0a-22e2-42f5-9c12-3904115f9229"));
    public static ItemStorageSubTypeId ParameterCollection { get; } = new(Guid.Parse("36112e65-e1d3-4bf2-ac50-efb0780fbc7a"));
    public static ItemStorageSubTypeId ParameterListCollection { get; } = new(Guid.Parse("821758e0-4968-4ab3-9434-09c6a5a68f56"));

    public static ItemStorageSubTypeId HwZoneInfo { get; } = new(Guid.Parse("2cf3b9df-2fa8-4c19-a128-a5826ad7683c"));
    public static ItemStorageSubTypeId SequenceInfo { get; } = new(Guid.Parse("bce133a7-ab80-4458-8107-f5db2d84c041"));

    /// <summary>
    /// The function entries mix single kinds (FunctionTemplate, FunctionInterface, FunctionStruct,
    /// FunctionComposition, FunctionCompositionInstance) with collection kinds. The item type list
    /// uses collection-level names for several of the same words.
    /// </summary>
    public static ItemStorageSubTypeId LogicDiagram { get; } = new(Guid.Parse("a160e9ee-1112-4f31-bd3d-627a60605610"));
    public static ItemStorageSubTypeId FunctionInstanceCollection { get; } = new(Guid.Parse("08f55908-cfee-47c8-af61-7c278bf7d867"));
    public static ItemStorageSubTypeId FunctionTemplate { get; } = new(Guid.Parse("b8445fb0-b451-4428-beab-c7768e5ab9aa"));
    public static ItemStorageSubTypeId FunctionInterface { get; } = new(Guid.Parse("ef51596d-5d75-44b1-b682-8b99632e1138"));
    public static ItemStorageSubTypeId FunctionStruct { get; } = new(Guid.Parse("f8fcd8c3-53cd-48f6-ab97-42ba411db298"));
    public static ItemStorageSubTypeId FunctionComposition { get; } = new(Guid.Parse("ddafa9db-9e8e-4f5e-b1ea-dba2313582fd"));
    public static ItemStorageSubTypeId FunctionCompositionInstanceCollection { get; } = new(Guid.Parse("b01c2d5b-04d8-413d-b3ae-0779fd03f6f6"));
    public static ItemStorageSubTypeId FunctionCompositionInstance { get; } = new(Guid.Parse("10292a60-6856-4214-90dc-43c9bbe2aa58"));
    public static ItemStorageSubTypeId ZoneOperandCollection { get; } = new(Guid.Parse("16723919-25c1-4f00-a6b3-a8f32d760e34"));

    public static ItemStorageSubTypeId Interlocks { get; } = new(Guid.Parse("9c45c22a-95aa-41b2-bae1-271c2cb05e37"));
    public static ItemStorageSubTypeId ZoneCollection { get; } = new(Guid.Parse("49ba5572-e85a-4f51-8739-4e25380d184d"));
    public static ItemStorageSubTypeId StepCollection { get; } = new(Guid.Parse("f5a3773e-d700-4958-be4f-bc6579c9fa39"));

    public static ItemStorageSubTypeId LocalizationCollection { get; } = new(Guid.Parse("82b1ce2e-c95f-4473-9ecb-be68e746e770"));
    public static ItemStorageSubTypeId GenerationSettings { get; } = new(Guid.Parse("90be6656-f485-45d6-8bc6-4130354af28e"));

    public static ItemStorageSubTypeId SolutionConfiguration { get; } = new(Guid.Parse("89d4db43-731d-4aa2-b7da-0160c68c1f47"));
    public static ItemStorageSubTypeId ProjectConfiguration { get; } = new(Guid.Parse("ba5d3a04-d6be-4050-bfa1-ad7f54a0181e"));

    public static ItemStorageSubTypeId ImageDescriptions { get; } = new(Guid.Parse("bc2a8664-0745-48aa-86b6-7b439561e119"));
    public static ItemStorageSubTypeId ReferenceDescriptionCollection { get; } = new(Guid.Parse("28f221eb-b10b-4b6f-9d08-2ff6a3559c5e"));
    /// <summary>
    /// ReferenceDescription is singular here. The item type list names ReferenceDescriptions and
    /// adds a separate id per reference kind, so names across the two classes do not line up one to
    /// one.
    /// </summary>
    public static ItemStorageSubTypeId ReferenceDescription { get; } = new(Guid.Parse("2e8b4a31-c66c-49c2-af93-9ace5c99f6ad"));

    /// <summary>
    /// GroupInfoCollection has no same-named entry in the item type list, which uses
    /// GroupCollection instead.
    /// </summary>
    public static ItemStorageSubTypeId GroupInfoCollection { get; } = new(Guid.Parse("6e344ffb-b41d-4a6e-b6bb-b4fe642659a4"));
    public static ItemStorageSubTypeId ProcessValueConnectionCollection { get; } = new(Guid.Parse("55311d64-8d0d-4438-9459-5ddcf1dd7c42"));

    public static ItemStorageSubTypeId FunctionLibraryInfo { get; } = new(Guid.Parse("db5cf457-4622-47a5-a668-b44e093060ac"));
}
