namespace GarreZa.Shell;

/// <summary>
/// The strings of ShellResource.resx.
/// </summary>
public class ShellResource
{
    private static global::System.Resources.ResourceManager? _resourceManager;

    public static global::System.Resources.ResourceManager ResourceManager =>
        _resourceManager ??= new global::System.Resources.ResourceManager("GarreZa.Shell.ShellResource", typeof(ShellResource).Assembly);

    public static global::System.Globalization.CultureInfo? Culture { get; set; }

    public static string EditorBuildService_DocumentTitle_FunctionLayer => ResourceManager.GetString("EditorBuildService_DocumentTitle_FunctionLayer", Culture);

    public static string EditorBuildService_DocumentTitle_GenerationSettings => ResourceManager.GetString("EditorBuildService_DocumentTitle_GenerationSettings", Culture);

    public static string EditorBuildService_DocumentTitle_Hmi => ResourceManager.GetString("EditorBuildService_DocumentTitle_Hmi", Culture);

    public static string EditorBuildService_DocumentTitle_Images => ResourceManager.GetString("EditorBuildService_DocumentTitle_Images", Culture);

    public static string EditorBuildService_DocumentTitle_Interlocks => ResourceManager.GetString("EditorBuildService_DocumentTitle_Interlocks", Culture);

    public static string EditorBuildService_DocumentTitle_Localization => ResourceManager.GetString("EditorBuildService_DocumentTitle_Localization", Culture);

    public static string EditorBuildService_DocumentTitle_LogicLayer => ResourceManager.GetString("EditorBuildService_DocumentTitle_LogicLayer", Culture);

    public static string EditorBuildService_DocumentTitle_Parameter => ResourceManager.GetString("EditorBuildService_DocumentTitle_Parameter", Culture);

    public static string EditorBuildService_DocumentTitle_ParameterList => ResourceManager.GetString("EditorBuildService_DocumentTitle_ParameterList", Culture);

    public static string EditorBuildService_DocumentTitle_ProcessValueConnections => ResourceManager.GetString("EditorBuildService_DocumentTitle_ProcessValueConnections", Culture);

    public static string EditorBuildService_DocumentTitle_SystemLayer => ResourceManager.GetString("EditorBuildService_DocumentTitle_SystemLayer", Culture);

    public static string EditorBuildService_DocumentTitle_TargetSystem => ResourceManager.GetString("EditorBuildService_DocumentTitle_TargetSystem", Culture);

    public static string EditorDocument_Ok => ResourceManager.GetString("EditorDocument_Ok", Culture);

    public static string ShellView_HasUnsavedChangesCloseSolution => ResourceManager.GetString("ShellView_HasUnsavedChangesCloseSolution", Culture);

    public static string ShellView_HasUnsavedChangesQuestion => ResourceManager.GetString("ShellView_HasUnsavedChangesQuestion", Culture);

    public static string ShellView_SolutionPathAlreadyExists => ResourceManager.GetString("ShellView_SolutionPathAlreadyExists", Culture);

    public static string ShellView_WarningProjectCannotBeLoaded => ResourceManager.GetString("ShellView_WarningProjectCannotBeLoaded", Culture);

    public static string StudioStatusBar_ActionMessageActiveDocumentsDelete => ResourceManager.GetString("StudioStatusBar_ActionMessageActiveDocumentsDelete", Culture);

    public static string StudioStatusBar_ActionMessageActiveDocumentsRedo => ResourceManager.GetString("StudioStatusBar_ActionMessageActiveDocumentsRedo", Culture);

    public static string StudioStatusBar_ActionMessageActiveDocumentsSaved => ResourceManager.GetString("StudioStatusBar_ActionMessageActiveDocumentsSaved", Culture);

    public static string StudioStatusBar_ActionMessageActiveDocumentsUndo => ResourceManager.GetString("StudioStatusBar_ActionMessageActiveDocumentsUndo", Culture);

    public static string StudioStatusBar_ActionMessageAllDocumentsClosed => ResourceManager.GetString("StudioStatusBar_ActionMessageAllDocumentsClosed", Culture);

    public static string StudioStatusBar_ActionMessageAllDocumentsSaved => ResourceManager.GetString("StudioStatusBar_ActionMessageAllDocumentsSaved", Culture);

    public static string StudioStatusBar_ActionMessageSolutionClosed => ResourceManager.GetString("StudioStatusBar_ActionMessageSolutionClosed", Culture);

    public static string StudioStatusBar_ActionMessageSolutionCreated => ResourceManager.GetString("StudioStatusBar_ActionMessageSolutionCreated", Culture);

    public static string StudioStatusBar_ActionMessageSolutionOpened => ResourceManager.GetString("StudioStatusBar_ActionMessageSolutionOpened", Culture);

    public static string StudioStatusBar_GenericError => ResourceManager.GetString("StudioStatusBar_GenericError", Culture);

    public static string StudioStatusBar_Ready => ResourceManager.GetString("StudioStatusBar_Ready", Culture);

    public static string WindowHelper_OpenBridelorProjectHeader => ResourceManager.GetString("WindowHelper_OpenBridelorProjectHeader", Culture);

    public static string WindowHelper_OpenBridelorSolutionHeader => ResourceManager.GetString("WindowHelper_OpenBridelorSolutionHeader", Culture);

    public static string WindowHelper_SaveAs => ResourceManager.GetString("WindowHelper_SaveAs", Culture);
}
