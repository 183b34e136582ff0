namespace GarreZa.Features.Rename;

/// <summary>
/// The strings of RenameResource.resx.
/// </summary>
public class RenameResource
{
    private static global::System.Resources.ResourceManager? _resourceManager;

    public static global::System.Resources.ResourceManager ResourceManager =>
        _resourceManager ??= new global::System.Resources.ResourceManager("GarreZa.Features.Rename.RenameResource", typeof(RenameResource).Assembly);

    public static global::System.Globalization.CultureInfo? Culture { get; set; }

    public static string EnterNewName => ResourceManager.GetString("EnterNewName", Culture);

    public static string Title => ResourceManager.GetString("Title", Culture);
}
