namespace GarreZa.Hmi.Util;

/// <summary>
/// File writes for the generated project; missing folders on the target path are created first.
/// </summary>
internal static class GenerationFileUtil
{
    /// <summary>
    /// Writes the content to the path, replacing an existing file.
    /// </summary>
    public static void CreateFile(string path, string content)
    {
        CreateParentFolder(path);
        File.WriteAllText(path, content);
    }

    /// <summary>
    /// Copies the source file to the target path, replacing an existing file.
    /// </summary>
    public static void CopyFile(string sourcePath, string targetPath)
    {
        CreateParentFolder(targetPath);
        File.Copy(sourcePath, targetPath, true);
    }

    private static void CreateParentFolder(string path)
    {
        var folder = Path.GetDirectoryName(Path.GetFullPath(path));
        if (!string.IsNullOrEmpty(folder))
        {
            Directory.CreateDirectory(folder);
        }
    }
}
