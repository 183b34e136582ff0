/*
 * Puts the current time, file and folder checks, path joining, deletion, file listing and typed
 * JSON reading and writing behind one interface that callers use instead of the system directly.
 */
namespace Bridelor.DataRecord.Data.Common
{
    public interface ISystemAdapter
    {
        DateTimeOffset Now { get; }
        bool FileExists(string filePath);
        void SetupJsonFileIfNotExist<T>(T json, string filePath);
        void WriteJson<T>(T text, string filePath);
        T ReadJson<T>(string filePath);
        void CreateFolder(string folderPath);
        string PathCombine(string path1, string path2);
        void DeleteFile(string file);
        string[] GetFiles(string path);
    }
}
