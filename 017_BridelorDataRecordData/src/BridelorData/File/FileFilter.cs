/*
 * Picks paths whose file name starts with SEQ_ and ends in _digits.csv, leaving out the file whose
 * trailing number is exactly except.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Bridelor.DataRecord.Data.BridelorData.File;

public static class FileFilter
{
    public static string[] FilterSequenceCsvFiles(string[] filenames, int except)
    {
        var filtered = new List<string>();
        // Compared as text after the last underscore: with except 3, "SEQ_a_3.csv" is dropped but
        // "SEQ_a_13.csv" and "SEQ_a_03.csv" are kept.
        string pattern = $@"^SEQ_.*_(?!{except}\.csv$)\d+\.csv$";
        foreach (var filename in filenames)
        {
            if (Regex.IsMatch(Path.GetFileName(filename), pattern))
            {
                filtered.Add(filename);
            }
        }
        return filtered.ToArray();
    }
}
