using System;

namespace GarreZa.Project
{
    static class ProjectFileHelper
    {
        internal const string FileExtensionBridelorProject = "seo";
        internal const string FileExtensionBridelorProjectArchive = "seoarchive";

        /// <summary>
        /// The extensions carry no dot, so any name ending in "seo" or "seoarchive" matches. The
        /// comparison is case-sensitive.
        /// </summary>
        internal static bool IsLoadableProjectFile(string filePath)
        {
            var result = filePath.EndsWith(FileExtensionBridelorProject) ||
                         filePath.EndsWith(FileExtensionBridelorProjectArchive);
            return result;
        }

        internal static bool IsValidProjectFileArchive(string filePath)
        {
            var result = filePath.EndsWith(FileExtensionBridelorProjectArchive);
            return result;
        }

        /// <summary>
        /// A ".seoarchive" path is not a project file here, because it ends in "archive".
        /// </summary>
        internal static bool IsValidProjectFile(string filePath)
        {
            var result = filePath.EndsWith(FileExtensionBridelorProject);
            return result;
        }

        internal static string ConvertToArchivePath(string projectFilePath)
        {
            if (!IsValidProjectFile(projectFilePath))
            {
                throw new ArgumentException(
                    $"Cannot convert {nameof(projectFilePath)}: '{projectFilePath}' because it is no valid (.{FileExtensionBridelorProject}) file.");
            }

            // Every ".seo" in the path is replaced, e.g. "C:\p\a.seo" becomes "C:\p\a.seoarchive".
            var result = projectFilePath.Replace(".seo", ".seoarchive");
            return result;
        }

        internal static string ConvertToProjectPath(string projectFilePath)
        {
            if (!IsValidProjectFileArchive(projectFilePath))
            {
                throw new ArgumentException(
                    $"Cannot convert {nameof(projectFilePath)}: '{projectFilePath}' because it is no valid (.{FileExtensionBridelorProjectArchive}) file.");
            }

            // Reverse of ConvertToArchivePath: "a.seoarchive" becomes "a.seo".
            var result = projectFilePath.Replace(".seoarchive", ".seo");
            return result;
        }
    }
}
