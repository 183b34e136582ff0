/*
 * Naming and file-system helpers for opening or creating projects. They build a project
 * destination record, create default standard or library projects named after a file, and search
 * one directory for the first project or solution configuration file. The search helpers return
 * Nothing, instead of throwing, when the directory is missing or holds no matching file.
 */
using Calsavex.Shared.Types.Maybe;
using Bridelor.Project;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.ProjectItems;

using System.IO;

using GarreZa.Project.Model.ProjectItems;


namespace GarreZa.Project
{
    internal static class SolutionHelper
    {
        internal static ProjectDestinationDto ToDestination(ProjectConfigurationId id, string relativeProjectPath)
        {
            // Leading backslashes are stripped so the path reads as relative. For example,
            // "\Sub\P" becomes "Sub\P", while forward slashes are kept.
            return new ProjectDestinationDto("ProjectDestination")
            {
                ProjectId = id,
                RelativePath = relativeProjectPath.TrimStart('\\')
            };
        }

 
        internal static BridelorProject CreateDefaultBridelorProject(string fileName)
        {
            // The project name is the file name without its folder and last extension, trimmed.
            // For example, " Plant A .xyz" gives "Plant A".
            var docName = Path.GetFileNameWithoutExtension(fileName);
            var nameTrimmed = docName.Trim();
            return ProjectItemFactory.CreateDefaultProject(nameTrimmed, SystemLocalizationNew.GetDefaults());
        }


        internal static LibraryProject CreateDefaultLibraryProject(string fileName)
        {
            // Uses the same naming rule as CreateDefaultBridelorProject.
            var docName = Path.GetFileNameWithoutExtension(fileName);
            var nameTrimmed = docName.Trim();
            return ProjectItemFactory.CreateLibraryProject(nameTrimmed);
        }


        internal static Maybe<FileInfo> FindProjectFile(string projectDirectoryPath)
        {
            var rootProjectDir = new DirectoryInfo(projectDirectoryPath);
            if (rootProjectDir.Exists)
            {
                // Only the top directory is searched, and the first file with a matching extension
                // wins. With several matches, the result depends on GetFiles order, which is not
                // sorted.
                foreach (var fileInfo in rootProjectDir.GetFiles())
                {
                    if (ProjectFileHelper.IsValidFileExtensionBridelorProjectConfig(fileInfo.FullName))
                    {
                        return fileInfo;
                    }
                }
            }

            return Maybe.Nothing<FileInfo>();
        }


        internal static Maybe<FileInfo> FindSolutionFile(string projectDirectoryPath)
        {
            var rootProjectDir = new DirectoryInfo(projectDirectoryPath);
            if (rootProjectDir.Exists)
            {
                // Same search as FindProjectFile, but it matches the solution configuration
                // extension instead.
                foreach (var fileInfo in rootProjectDir.GetFiles())
                {
                    if (ProjectFileHelper.IsValidFileExtensionBridelorSolutionConfig(fileInfo.FullName))
                    {
                        return fileInfo;
                    }
                }
            }

            return Maybe.Nothing<FileInfo>();
        }
    }
}
