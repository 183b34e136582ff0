using System.Collections.Generic;
using Bridelor.Project.Validation;

namespace GarreZa.Features.BuildProject;

/// <summary>
/// What an HMI build hands back: the issues it found and the folder the HMI project was written to.
/// </summary>
internal class ProjectBuildInfo
{
    public List<ProjectValidationIssue> Issues { get; init; } = new();

    public string FolderPathHmi { get; init; }
}
