/*
 * Imports sequence CSV files from one folder into a data handler, then deletes the imported files.
 * `HandleCsvFileStorage` calls `MoveSequenceDataTo`, which lists every file in the folder oldest
 * first by creation time. `FileFilter` narrows that list using `writeFileNo`, and `CsvEntryReader`
 * parses the selected files into entries that are inserted in one call. The returned number is the
 * count of parsed entries.
 */
using Calsavex.DataStorage.Model.Common;
using Bridelor.DataRecord.Data.BridelorData.File;
using Bridelor.DataRecord.Data.BridelorData.Storage;

namespace Bridelor.DataRecord.Data.BridelorData;

public class DataFileWorker : IDataCollector
{
    private readonly string _folderPath;
    
    public DataFileWorker(string folderPath)
    {
        _folderPath = folderPath;
    }
    
    public async Task<int> HandleCsvFileStorage(IDataHandler<SequenceEventEntity> data, int writeFileNo)
    {
        var result = await MoveSequenceDataTo(data, writeFileNo);

        // Deletion runs only after `InsertAsync` has completed; if the insert throws, the
        // exception skips this loop, and the files stay in place for a later call.
        foreach (var file in result.fileNames)
        {
            System.IO.File.Delete(file);
        }
        
        return result.entriesCount;
    }
    
    private async Task<(string[] fileNames, int entriesCount)> MoveSequenceDataTo(IDataHandler<SequenceEventEntity> data, int writeFileNo)
    {
        // Only the four oldest matching files by creation time are read per call; fewer than four
        // may be read when fewer match.
        var content = GetOldestFilePaths(_folderPath, int.MaxValue);
        var sequenceFiles = FileFilter.FilterSequenceCsvFiles(content.ToArray(), writeFileNo).Take(4).ToArray();
        var entries = CsvEntryReader.ReadSequenceFiles(sequenceFiles);
        await data.InsertAsync(entries);
        return (sequenceFiles, entries.Count);
    }
    
    /// <summary>
    /// Throws on a blank path, a count of zero or less, or a missing folder. `int.MaxValue` from
    /// the caller removes the count limit, so the default of 10 does not apply there.
    /// </summary>
    private static List<string> GetOldestFilePaths(string folderPath, int fileCount = 10)
    {
        if (string.IsNullOrWhiteSpace(folderPath))
            throw new ArgumentException("Path cannot be empty.", nameof(folderPath));

        if (fileCount <= 0)
            throw new ArgumentException("Count must be greater than zero.", nameof(fileCount));

        if (!Directory.Exists(folderPath))
            throw new DirectoryNotFoundException($"Directory '{folderPath}' not found.");

        return Directory.EnumerateFiles(folderPath)
            .Select(path => new FileInfo(path))
            .OrderBy(f => f.CreationTime)
            .Take(fileCount)
            .Select(f => f.FullName)
            .ToList();
    }
}
