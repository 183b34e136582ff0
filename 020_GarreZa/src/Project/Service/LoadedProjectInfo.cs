namespace GarreZa.Project.Service;

using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Types;

/// <summary>
/// Represents loaded project data used by the Bridelor engineering application instance.
/// </summary>
internal record LoadedProjectInfo
{
  /// <summary>
  /// Gets the full file path to the project file.
  /// </summary>
  public string FullFilePath => this.TargetInfo.FullFilePath;
  /// <summary>
  /// Gets the file path to the output folder for debugging.
  /// </summary>
  public string FilePathBinFolder => Path.Combine(this.TargetInfo.RootFolder, "bin");
  /// <summary>
  /// Type of deployment that is being loaded.
  /// </summary>
  public ProjectType ProjectType => this.ProjectConfiguration.ProjectType;
  /// <summary>
  /// Will be <c>null</c> if the project is not loaded.
  /// </summary>
  public ProjectFileTargetInfo TargetInfo { get; internal init; }

  /// <summary>
  /// Holds the current configuration in deserialized form.
  /// </summary>
  public ProjectConfigurationDto ProjectConfiguration { get; internal init; }

  /// <summary>
  /// Private, so instances come only from Create.
  /// </summary>
  private LoadedProjectInfo(ProjectFileTargetInfo targetInfo, ProjectConfigurationDto projectConfiguration)
  {
    this.TargetInfo = targetInfo;
    this.ProjectConfiguration = projectConfiguration;
  }

  /// <summary>
  /// Derives every folder from the project file path. For example, "C:\Work\App.proj" gives root
  /// "C:\Work" and source folder "C:\Work\Seo".
  /// </summary>
  public static LoadedProjectInfo Create(string filePathProject, ProjectConfigurationDto projectConfiguration)
  {
    // GetDirectoryName returns null for a drive root; the null-forgiving operator only hides the
    // warning, so Path.Combine would then throw.
    string rootFolder = Path.GetDirectoryName(filePathProject)!;
    string sourceFolder = Path.Combine(rootFolder, "Seo");
    ProjectFileTargetInfo projectFileTargetInfo = new ProjectFileTargetInfo()
    {
      RootFolder = rootFolder,
      SourceFolder = sourceFolder,
      FullFilePath = filePathProject,
    };

    return new LoadedProjectInfo(projectFileTargetInfo, projectConfiguration);
  }
}
