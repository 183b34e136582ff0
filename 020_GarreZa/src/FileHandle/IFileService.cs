/*
 * Shared file service: zip text into a file, unzip into a directory, check existence
 * asynchronously.
 */
using System.Threading.Tasks;
using Calsavex.AppFactory;

namespace GarreZa.FileHandle;

internal interface IFileService : ISharedService
{
    string Unzip(string filePath, string targetDirectory);

    void Zip(string fileContent, string filePath);

    Task<bool> Exists(string filePath);
}
