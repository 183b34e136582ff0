using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Calsavex.Shared.Id;
using GarreZa.Features.ReleaseNotes.WhatsNew.View;
using GarreZa.Shell.View.Editor.View;

namespace GarreZa.Shell.View.Editor;

/// <summary>
/// Builds the identity of the documents the shell opens: the document of a project item carries the
/// item's id, so it is found again (and not opened twice) by that id.
/// </summary>
internal static class StudioDocumentCreationHelper
{
    /// <summary>
    /// Only the Guid of the id goes into the element id, so its id type is dropped. Two id kinds
    /// with the same Guid give equal element ids, and only the editor type differs.
    /// </summary>
    internal static EditorDocumentInfo CreateDefaultEditorDocumentInfo(string title, IGuidBasedId id, EditorElementTypeId typeId) =>
        EditorDocumentInfo.Create(title, typeId, new EditorElementId(id.Guid));

    internal static EditorDocumentInfo CreateDefaultLogicLayerEditorInfo(string title, LogicDiagramId id) =>
        CreateDefaultEditorDocumentInfo(title, id, WellKnownEditorTypes.LogicLayer);

    internal static EditorDocumentInfo CreateDefaultSystemLayerEditorInfo(string title, IGuidBasedId id) =>
        CreateDefaultEditorDocumentInfo(title, id, WellKnownEditorTypes.SystemLayer);

    internal static EditorDocumentInfo CreateCmzEditorInfo(string title, CmzId id) =>
        CreateDefaultEditorDocumentInfo(title, id, WellKnownEditorTypes.CmzEditor);

    /// <summary>
    /// ParameterId also keys the parameter list, HMI settings and license documents. The same id
    /// yields infos that differ only by editor type.
    /// </summary>
    internal static EditorDocumentInfo CreateParameterEditorInfo(string title, ParameterId id) =>
        CreateDefaultEditorDocumentInfo(title, id, WellKnownEditorTypes.ParameterEditor);

    internal static EditorDocumentInfo CreateParameterListEditorInfo(string title, ParameterId id) =>
        CreateDefaultEditorDocumentInfo(title, id, WellKnownEditorTypes.ParameterListEditor);

    internal static EditorDocumentInfo CreateLocalizationEditorInfo(string title, LocalizationCollectionId id) =>
        CreateDefaultEditorDocumentInfo(title, id, WellKnownEditorTypes.Localization);

    internal static EditorDocumentInfo CreateHmiSettingsEditorInfo(string title, ParameterId id) =>
        CreateDefaultEditorDocumentInfo(title, id, WellKnownEditorTypes.HmiSettings);

    internal static EditorDocumentInfo CreateHmiPageEditorInfo(string title, HmiPageId id) =>
        CreateDefaultEditorDocumentInfo(title, id, WellKnownEditorTypes.HmiCustomPage);

    internal static EditorDocumentInfo CreateHmiPluginPageEditorInfo(string title, HmiPageId id) =>
        CreateDefaultEditorDocumentInfo(title, id, WellKnownEditorTypes.HmiPluginPage);

    internal static EditorDocumentInfo CreateLicenseInformationEditorInfo(string title, ParameterId id) =>
        CreateDefaultEditorDocumentInfo(title, id, WellKnownEditorTypes.LicenseInformation);

    /// <summary>
    /// The title comes from the instance's Name. The id is passed separately and is not read from
    /// the instance.
    /// </summary>
    internal static EditorDocumentInfo CreateDriverInstanceEditorInfo(FunctionInstanceId id, FunctionInstanceDto instance) =>
        CreateDefaultEditorDocumentInfo(instance.Name, id, WellKnownEditorTypes.FunctionInstanceEditor);

    internal static EditorDocumentInfo CreateFunctionCompositionInstanceEditorInfo(FunctionCompositionInstanceId id, FunctionCompositionInstanceDto instance) =>
        CreateDefaultEditorDocumentInfo(instance.Name, id, WellKnownEditorTypes.FunctionCompositionInstance);

    /// <summary>
    /// Pairs an info with its content; nothing is registered here.
    /// </summary>
    internal static EditorDocument CreateDocument(EditorDocumentInfo info, EditorElementUserControl content) => new(info, content);

    /// <summary>
    /// The release notes page; there is one, so it has a fixed id.
    /// </summary>
    internal static IEditorElement CreateDefaultReleaseNotesViewElement(WhatsNewView view) =>
        new EditorViewElement(new EditorElementId(ReleaseNotesDocumentId), WellKnownEditorTypes.ReleaseNotes, view, "What's New");

    /// <summary>
    /// Parsed when the class is first used. A malformed string would throw there and make every
    /// method of this helper fail with a TypeInitializationException. Keep the value unchanged so
    /// the page keeps the same element id.
    /// </summary>
    private static readonly Guid ReleaseNotesDocumentId = Guid.Parse("3B8F61C2-7E4A-4D09-A1B5-6C2D8E9F0A31");
}
