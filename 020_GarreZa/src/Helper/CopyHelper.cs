using System.IO;
using Newtonsoft.Json;

namespace GarreZa.Helper;

internal static class CopyHelper
{
    /// <summary>
    /// This is a JSON round trip with default settings. Only members Json.NET serializes survive,
    /// an object referenced twice becomes two copies, and a reference loop throws.
    /// </summary>
    public static T DeepCopy<T>(T objectToCopy)
    {
        var serializedObject = JsonConvert.SerializeObject(objectToCopy);
        return JsonConvert.DeserializeObject<T>(serializedObject);
    }

    public static void CopyDirectory(string sourceDir, string destinationDir, bool recursive)
    {
        // Get information about the source directory
        var dir = new DirectoryInfo(sourceDir);

        // Check if the source directory exists
        if (!dir.Exists)
            throw new DirectoryNotFoundException($"Source directory not found: {dir.FullName}");

        // Cache directories before we start copying
        var dirs = dir.GetDirectories();

        // Create the destination directory
        Directory.CreateDirectory(destinationDir);

        // Get the files in the source directory and copy to the destination directory
        foreach (var file in dir.GetFiles())
        {
            var targetFilePath = Path.Combine(destinationDir, file.Name);
            // Overwrites files of the same name. Files that exist only in the destination are
            // kept.
            file.CopyTo(targetFilePath, true);
        }

        // If recursive and copying subdirectories, recursively call this method
        if (recursive)
        {
            foreach (var subDir in dirs)
            {
                var newDestinationDir = Path.Combine(destinationDir, subDir.Name);
                // Passes true, so every deeper level is copied as well.
                CopyDirectory(subDir.FullName, newDestinationDir, true);
            }
        }
    }
}
