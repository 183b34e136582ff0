/*
 * Recognizes project files by their extension and converts a path between the plain project form
 * and the archive form. Each conversion first checks the source extension and throws
 * ArgumentException on a mismatch, then swaps the extension by text replacement.
 */
using System;

namespace GarreZa.Project
{
    static class ProjectFileHelper
    {
        internal const string FileExtensionBridelorProject = "seo";
        internal const string FileExtensionBridelorProjectArchive = "seoarchive";

        internal static bool IsLoadableProjectFile(string filePath)
        {
            // A path ending in seoarchive does not end in seo, so each form needs its own EndsWith
            // check.
            return filePath.EndsWith(FileExtensionBridelorProject) ||
                         filePath.EndsWith(FileExtensionBridelorProjectArchive);
        }

        internal static bool IsValidProjectFileArchive(string filePath)
        {
            return filePath.EndsWith(FileExtensionBridelorProjectArchive);
        }

        internal static bool IsValidProjectFile(string filePath)
        {
            return filePath.EndsWith(FileExtensionBridelorProject);
        }

        internal static string ConvertToArchivePath(string projectFilePath)
        {
            if (!IsValidProjectFile(projectFilePath))
            {
                throw new ArgumentException(
                    $"Cannot convert {nameof(projectFilePath)}: '{projectFilePath}' because it is no valid (.{FileExtensionBridelorProject}) file.");
            }

            // Example: C:\Work\Line1.seo becomes C:\Work\Line1.seoarchive.
            return projectFilePath.Replace(".seo", ".seoarchive");
        }

        internal static string ConvertToProjectPath(string projectFilePath)
        {
            if (!IsValidProjectFileArchive(projectFilePath))
            {
                throw new ArgumentException(
                    $"Cannot convert {nameof(projectFilePath)}: '{projectFilePath}' because it is no valid (.{FileExtensionBridelorProjectArchive}) file.");
            }

            // Example: C:\Work\Line1.seoarchive becomes C:\Work\Line1.seo, the inverse of
            // ConvertToArchivePath.
            return projectFilePath.Replace(".seoarchive", ".seo");
        }
    }
}
