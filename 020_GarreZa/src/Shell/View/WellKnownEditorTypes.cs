/*
 * Holds a fixed set of editor element type identifiers, each an EditorElementTypeId wrapped around
 * a GUID literal. Every property is a get-only static auto-property whose initializer runs once,
 * in declaration order, when the class is first used, so each getter returns the same object on
 * every call. Guid.Parse ignores letter case, so upper-case and lower-case literals both parse. A
 * malformed literal would make Guid.Parse throw FormatException during that one-time
 * initialization, and the runtime then reports TypeInitializationException on first access to any
 * member of the class, not just the broken one.
 */
using System;


using GarreZa.Shell.View.Editor;

namespace GarreZa.Shell.View;

/// <summary>Die Editor-Element-Typen, die von GarreZa verwendet werden</summary>
internal static class WellKnownEditorTypes
{
    /// <summary>Der SolutionExplorer eines offenen Projekts.</summary>
    public static EditorElementTypeId SolutionExplorer { get; } = new EditorElementTypeId(Guid.Parse("4572dc56-dbd7-4063-9075-5bf52ec2cec5"));

    /// <summary>Das PropertiesView</summary>
    public static EditorElementTypeId PropertiesView { get; } = new EditorElementTypeId(Guid.Parse("728e161c-9a79-4cc1-915c-af50e1c28b39"));

    /// <summary>Das OutputView</summary>
    public static EditorElementTypeId OutputView { get; } = new EditorElementTypeId(Guid.Parse("f6dc7941-b19d-4e1e-9b46-be3c6215e0c2"));

    /// <summary>ein Instanz-Editor.</summary>
    public static EditorElementTypeId FunctionInstanceEditor { get; } = new EditorElementTypeId(Guid.Parse("2c6c9af6-499f-4404-8163-3004dd009264"));

    /// <summary>ein Übersichts-Editor für eine Funktion</summary>
    public static EditorElementTypeId FunctionOverviewEditor { get; } = new EditorElementTypeId(Guid.Parse("f9ed9f50-139c-4218-817c-a05e7d26edea"));

    /// <summary>ein Editor für Funktionsbausteine (CMZ-Stream).</summary>
    public static EditorElementTypeId CmzEditor { get; } = new EditorElementTypeId(Guid.Parse("129482e6-10e9-4a0e-ba4a-da5724fcaa75"));

    /// <summary>ein Editor für Parameter.</summary>
    public static EditorElementTypeId ParameterEditor { get; } = new EditorElementTypeId(Guid.Parse("ce8119b3-a84e-43d1-bfe0-97f022411864"));

    /// <summary>ein Editor für Parameter-Listen.</summary>
    public static EditorElementTypeId ParameterListEditor { get; } = new EditorElementTypeId(Guid.Parse("0EA5C883-CCCD-4412-A1D7-6EAE2284894B"));

    /// <summary>Die Startseite des Studios.</summary>
    public static EditorElementTypeId StartPage { get; } = new EditorElementTypeId(Guid.Parse("e826cd47-f922-417f-afec-c729643c37c2"));

    /// <summary>ein Editor auf System-Ebene (SkeletonPlc etc.).</summary>
    public static EditorElementTypeId SystemLayer { get; } = new EditorElementTypeId(Guid.Parse("fd6fb900-f68b-437b-b5da-a7b29f2e2d60"));

    /// <summary>ein Editor auf Logkik-Ebene (Body-Editoren für Funktions-Bausteine).</summary>
    public static EditorElementTypeId LogicLayer { get; } = new EditorElementTypeId(Guid.Parse("2132f113-42c7-4bf4-a2dc-5191061e32e0"));

    /// <summary>Release-Notes-Seite.</summary>
    public static EditorElementTypeId ReleaseNotes { get; } = new EditorElementTypeId(Guid.Parse("6d3b8e41-2f7a-4c59-9a1e-b84c07d3f2a6"));

    /// <summary>Lizensz-Infos-Seite.</summary>
    public static EditorElementTypeId LicenseInformation { get; } = new EditorElementTypeId(Guid.Parse("4ebe9d51-7ccf-4867-b797-bc9c5b42e785"));

    /// <summary>HMI-Konfigurations-Steuerelement.</summary>
    public static EditorElementTypeId HmiConfiguration { get; } = new EditorElementTypeId(Guid.Parse("724a0c5f-a713-4de4-8b06-f7f71bbe3158"));

    /// <summary>HMI-CustomPage-Steuerelement.</summary>
    public static EditorElementTypeId HmiCustomPage { get; } = new EditorElementTypeId(Guid.Parse("022082cf-035d-45b5-896f-f852bcca6821"));

    /// <summary>HMI-PluginPage-Steuerelement.</summary>
    public static EditorElementTypeId HmiPluginPage { get; } = new EditorElementTypeId(Guid.Parse("b99eb8c6-8cef-45b5-827b-878218fce5f8"));

    /// <summary>HMI-Settings-Steuerelement.</summary>
    public static EditorElementTypeId HmiSettings { get; } = new EditorElementTypeId(Guid.Parse("94dd6fb4-aa6c-4206-b3c9-36b510402941"));

    /// <summary>
    /// Written in upper case, this literal parses to the same Guid as its lower-case spelling, so
    /// changing only the case does not change the identifier.
    /// </summary>
    public static EditorElementTypeId ErrorListView { get; } = new EditorElementTypeId(Guid.Parse("9430EF27-E34E-4F61-93B0-AF7BA30BFBCF"));

    /// <summary>
    /// No code here checks that the GUIDs differ from one another, so pasting an existing literal
    /// here would give two names equal Guid values.
    /// </summary>
    public static EditorElementTypeId Localization { get; } = new EditorElementTypeId(Guid.Parse("71A9052B-09E0-4761-ABDB-310D822E68B1"));

    /// <summary>
    /// Like every member, this has no setter, so the value built at type initialization cannot be
    /// replaced at run time.
    /// </summary>
    public static EditorElementTypeId FunctionRepository { get; } = new EditorElementTypeId(Guid.Parse("E0A87EAF-1D73-487F-94CA-57C0959ADE77"));

    /// <summary>
    /// Changing this literal yields a different Guid, so the new value no longer equals the one
    /// previously produced under this name.
    /// </summary>
    public static EditorElementTypeId FunctionTemplateEdit { get; } = new EditorElementTypeId(Guid.Parse("ffa3763f-a882-4dff-b427-8a6a00a3591a"));

    /// <summary>
    /// The initializer creates a single instance when the class is first used; reading the property
    /// afterwards does not parse the string again.
    /// </summary>
    public static EditorElementTypeId ImageManagement { get; } = new EditorElementTypeId(Guid.Parse("945889e1-bf3b-412e-819a-cbf6bddec3d6"));

    /// <summary>
    /// Parsing happens once, in the order the members are declared, so this initializer runs after
    /// every member declared above it.
    /// </summary>
    public static EditorElementTypeId ProcessValueConnectionManagement { get; } = new EditorElementTypeId(Guid.Parse("044dc513-3f83-4600-8afd-7aa38eb51ce4"));

    public static EditorElementTypeId TargetSystemSettings { get; } = new EditorElementTypeId(Guid.Parse("dadc4fc2-ad34-4ca2-8177-781cff851a51"));

    public static EditorElementTypeId GenerationSettingsEdit { get; } = new EditorElementTypeId(Guid.Parse("b3ee006e-14e7-409b-a874-0c4824e06ff7"));

    public static EditorElementTypeId NotesEdit { get; } = new EditorElementTypeId(Guid.Parse("86d254ba-c473-4f38-bae8-827c16e7a16c"));

    /// <summary>
    /// Hyphenated 8-4-4-4-12 form; Guid.Parse also accepts braced or unhyphenated forms, which
    /// would give the same value.
    /// </summary>
    public static EditorElementTypeId GroupsEdit { get; } = new EditorElementTypeId(Guid.Parse("4d4a2a8b-4105-41a4-b7a2-372b277af91b"));

    public static EditorElementTypeId FunctionTemplateInstance { get; } = new EditorElementTypeId(Guid.Parse("c09912b7-be4a-475b-b4b9-84cc8de60388"));

    public static EditorElementTypeId FunctionLibraryPublish { get; } = new EditorElementTypeId(Guid.Parse("98460acb-c356-4fc2-b54b-3bdf4f9b287d"));

    public static EditorElementTypeId FunctionTemplateImport { get; } = new EditorElementTypeId(Guid.Parse("cf233a65-d144-4cd3-beb7-d62499e466c0"));

    /// <summary>
    /// Static auto-property initializers run on first use of the class, so this Guid is never
    /// parsed if WellKnownEditorTypes is never touched.
    /// </summary>
    public static EditorElementTypeId ReferenceInfo { get; } = new EditorElementTypeId(Guid.Parse("ebbd80ad-1e6d-4dda-81a6-eb876c92d670"));

    /// <summary>Editor für Text files.</summary>
    public static EditorElementTypeId TextFileEdit { get; } = new EditorElementTypeId(Guid.Parse("beac7c31-1a7d-42f7-9b61-54a0b50cbd5e"));

    /// <summary>
    /// Deleting a member like this one turns every reference to it into a compile error, while
    /// changing only its literal still compiles but produces a different value.
    /// </summary>
    public static EditorElementTypeId PdfDocument { get; } = new EditorElementTypeId(Guid.Parse("e48eca07-b4d0-47da-9ccb-4481dd937555"));

    public static EditorElementTypeId PlantInfo { get; } = new EditorElementTypeId(Guid.Parse("5f38b30f-6bd3-42f6-aee7-f9c5cdf200d7"));

    public static EditorElementTypeId FunctionInterface { get; } = new EditorElementTypeId(Guid.Parse("7f5fdee7-4200-4328-86b6-11c92a450688"));

    public static EditorElementTypeId FunctionStruct { get; } = new EditorElementTypeId(Guid.Parse("01d0d547-1c1a-400c-8715-b394a83b7c56"));

    public static EditorElementTypeId FunctionComposition { get; } = new EditorElementTypeId(Guid.Parse("91d223d5-ca66-4cec-83ef-f437bcd58fc8"));

    /// <summary>
    /// The last member of the main list; entries below it in the Experimentelles region are built
    /// in the same way and share the same initialization pass.
    /// </summary>
    public static EditorElementTypeId FunctionCompositionInstance { get; } = new EditorElementTypeId(Guid.Parse("27b2ea72-7b8e-4bb0-95a9-fec250c10daa"));

    #region Experimentelles

    /// <summary>
    /// This name is used as it stands; it is built like the other members, from a GUID parsed
    /// during the same one-time initialization.
    /// </summary>
    public static EditorElementTypeId xxx6 { get; } = new EditorElementTypeId(Guid.Parse("9af9a6c9-5f52-4507-8a2c-f68cebecfd8d"));

    /// <summary>
    /// A failure to parse here would surface on first access to any member of the class, not only
    /// when this property is read.
    /// </summary>
    public static EditorElementTypeId xxx7 { get; } = new EditorElementTypeId(Guid.Parse("ac5180da-062d-401f-839a-6c3a565586f5"));

    /// <summary>ftb-Editor zur Darstellung der Flatbuffers-Templates.</summary>
    public static EditorElementTypeId xxx8 { get; } = new EditorElementTypeId(Guid.Parse("ece790a8-7bef-4307-8cf2-f4c007bf5fd4"));

    /// <summary>Editor an Telerik-RaD-Controls aufsetzend.</summary>
    public static EditorElementTypeId xxx9 { get; } = new EditorElementTypeId(Guid.Parse("2590077d-39ba-497e-bd16-4c77a9a8aeb1"));

    #endregion
}
