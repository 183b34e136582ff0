namespace GarreZa.Pages.Main;

/// <summary>
/// The strings of MainResource.resx.
/// </summary>
public class MainResource
{
    private static global::System.Resources.ResourceManager? _resourceManager;

    public static global::System.Resources.ResourceManager ResourceManager =>
        _resourceManager ??= new global::System.Resources.ResourceManager("GarreZa.Pages.Main.MainResource", typeof(MainResource).Assembly);

    public static global::System.Globalization.CultureInfo? Culture { get; set; }

    public static string MainWindow_ErrorList => ResourceManager.GetString("MainWindow_ErrorList", Culture);

    public static string MainWindow_Output => ResourceManager.GetString("MainWindow_Output", Culture);
}
