/*
 * Holds a loaded solution's root folder, file path, deserialized configuration and its loaded
 * projects keyed by configuration id, with each value set once at creation through object
 * initializers.
 */
namespace GarreZa.Project.Service;

using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

/// <summary>
/// Represents loaded solution data used by the Bridelor engineering application instance.
/// </summary>
internal record LoadedSolutionInfo
{
  public string RootFolder { get; init; }
  public string FullFilePath { get; init; }
  /// <summary>
  /// Init-only, so the dictionary reference is fixed after creation, though its entries can still
  /// be added or removed.
  /// </summary>
  public Dictionary<ProjectConfigurationId, LoadedProjectInfo> LoadedProjects { get; init; }
  public SolutionConfigurationDto SolutionConfiguration { get; init; }

  public LoadedSolutionInfo()
  {

  }

  public LoadedSolutionInfo(SolutionConfigurationDto solutionConfiguration)
  {
  }

  public void RemoveProject(ProjectConfigurationId projectConfigurationId)
  {

  }
}
