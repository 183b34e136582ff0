using System.IO.Compression;
using Calsavex.AppFactory;

namespace GarreZa.FileHandle;

/// <summary>
/// Packs a text into a single-entry zip file and unpacks zip files.
/// </summary>
internal class FileService : IFileService, ISharedService
{
    /// <summary>
    /// Returns the directory the archive was unpacked into.
    /// </summary>
    public string Unzip(string filePath, string targetDirectory)
    {
        ZipFile.ExtractToDirectory(filePath, targetDirectory, true);
        return targetDirectory;
    }

    /// <summary>
    /// The entry is named like the zip file without its extension.
    /// </summary>
    public void Zip(string fileContent, string filePath)
    {
        using var archive = ZipFile.Open(filePath, ZipArchiveMode.Create);
        using var writer = new StreamWriter(archive.CreateEntry(Path.GetFileNameWithoutExtension(filePath)).Open());
        writer.Write(fileContent);
    }

    public Task<bool> Exists(string filePath) => Task.FromResult(File.Exists(filePath));
}
