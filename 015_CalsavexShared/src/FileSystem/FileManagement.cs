/*
 * Stores text as a gzip-compressed file and reads it back. Zip writes the text through a
 * StreamWriter into a GZipStream over a new file. Unzip reverses that chain with a StreamReader,
 * so files written by Zip are what Unzip expects.
 */
using System.IO;
using System.IO.Compression;

namespace Calsavex.Shared.FileSystem;

public interface IFileManagement
{
    void Zip(string fileContent, string filePath);

    string Unzip(string filePath);
}

internal class FileManagement : IFileManagement
{
    public string Unzip(string filePath)
    {
        var content = string.Empty;

        using (var fileStream = File.OpenRead(filePath))
        {
            using (var decompressionStream = new GZipStream(fileStream, CompressionMode.Decompress))
            {
                using (var reader = new StreamReader(decompressionStream))
                {
                    content = reader.ReadToEnd();
                }
            }
        }

        return content;
    }

    public void Zip(string fileContent, string filePath)
    {
        // File.Create truncates an existing file, so Zip replaces any earlier content.
        using (var fileStream = File.Create(filePath))
        {
            using (var compressionStream = new GZipStream(fileStream, CompressionMode.Compress))
            {
                using (var writer = new StreamWriter(compressionStream))
                {
                    writer.Write(fileContent);
                    // Pushes buffered text into the gzip stream before the streams are disposed in
                    // reverse order, which completes the compressed file.
                    writer.Flush();
                }
            }
        }
    }
}
