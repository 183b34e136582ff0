namespace GarreZa.Features.Project;

/// <summary>
/// The strings of ProjectResource.resx.
/// </summary>
public class ProjectResource
{
    private static global::System.Resources.ResourceManager? _resourceManager;

    public static global::System.Resources.ResourceManager ResourceManager =>
        _resourceManager ??= new global::System.Resources.ResourceManager("GarreZa.Features.Project.ProjectResource", typeof(ProjectResource).Assembly);

    public static global::System.Globalization.CultureInfo? Culture { get; set; }

    public static string AddNewItemView_Select => ResourceManager.GetString("AddNewItemView_Select", Culture);

    public static string CreateProjectView_Title => ResourceManager.GetString("CreateProjectView_Title", Culture);

    public static string SelectTemplateView_Title => ResourceManager.GetString("SelectTemplateView_Title", Culture);
}
