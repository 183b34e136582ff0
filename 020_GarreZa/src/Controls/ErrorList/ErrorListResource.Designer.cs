namespace GarreZa.Controls.ErrorList;

/// <summary>
/// The strings of ErrorListResource.resx.
/// </summary>
public class ErrorListResource
{
    private static global::System.Resources.ResourceManager? _resourceManager;

    public static global::System.Resources.ResourceManager ResourceManager =>
        _resourceManager ??= new global::System.Resources.ResourceManager("GarreZa.Controls.ErrorList.ErrorListResource", typeof(ErrorListResource).Assembly);

    public static global::System.Globalization.CultureInfo? Culture { get; set; }

    public static string ErrorListEntry_Description_Description => ResourceManager.GetString("ErrorListEntry_Description_Description", Culture);

    public static string ErrorListEntry_Description_DisplayName => ResourceManager.GetString("ErrorListEntry_Description_DisplayName", Culture);

    public static string ErrorListEntry_ErrorCode_Description => ResourceManager.GetString("ErrorListEntry_ErrorCode_Description", Culture);

    public static string ErrorListEntry_ErrorCode_DisplayName => ResourceManager.GetString("ErrorListEntry_ErrorCode_DisplayName", Culture);

    public static string ErrorListEntry_ErrorSource_Description => ResourceManager.GetString("ErrorListEntry_ErrorSource_Description", Culture);

    public static string ErrorListEntry_ErrorSource_DisplayName => ResourceManager.GetString("ErrorListEntry_ErrorSource_DisplayName", Culture);

    public static string ErrorListView_Errors => ResourceManager.GetString("ErrorListView_Errors", Culture);

    public static string ErrorListView_Infos => ResourceManager.GetString("ErrorListView_Infos", Culture);

    public static string ErrorListView_Of => ResourceManager.GetString("ErrorListView_Of", Culture);

    public static string ErrorListView_Warnings => ResourceManager.GetString("ErrorListView_Warnings", Culture);
}
