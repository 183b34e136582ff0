/*
 * Wraps the local clock, folder and file calls, and JSON reading and writing, behind
 * ISystemAdapter. Each member passes straight to the matching .NET call with no extra checks.
 */
using System.Text.Json;


namespace Bridelor.DataRecord.Data.Common;

internal class DefaultSystemAdapter : ISystemAdapter
{
    public DateTimeOffset Now => DateTimeOffset.Now;

    public void CreateFolder(string folderPath)
    {
        Directory.CreateDirectory(folderPath);
    }

    public bool FileExists(string filePath)
    {
        return File.Exists(filePath);
    }

    public T ReadJson<T>(string filePath)
    {
        var json = File.ReadAllText(filePath);
        return JsonSerializer.Deserialize<T>(json);
    }

    /// <summary>
    /// Writes the given default only when no file exists at the path, so an existing file is left
    /// as is, whatever it contains.
    /// </summary>
    public void SetupJsonFileIfNotExist<T>(T json, string filePath)
    {
        if (File.Exists(filePath))
        {
            return;
        }

        WriteJson(json, filePath);
    }

    /// <summary>
    /// Serializes with indentation and replaces any content already in the file.
    /// </summary>
    public void WriteJson<T>(T text, string filePath)
    {
        var json = JsonSerializer.Serialize(text, new JsonSerializerOptions { WriteIndented = true});
        File.WriteAllText(filePath, json);
    }

    public string PathCombine(string path1, string path2)
    {
        return Path.Combine(path1, path2);
    }

    public string[] GetFiles(string path)
    {
        return Directory.GetFiles(path);
    }

    public void DeleteFile(string file)
    {
        File.Delete(file);
    }
}
