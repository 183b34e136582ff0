using System;
using System.IO;
using System.Text.RegularExpressions;

namespace Calsavex.Shared.FileSystem;

internal static class FileValidation
{
    //
    // In order to sanitize a filename, we'll need to remove all invalid characters, for an
    // invalid set of characters we can use Path.GetInvalidFileNameChars method.
    //
    private static readonly Regex InvalidFilenameExpression = new(
        "[" + Regex.Escape(new(Path.GetInvalidFileNameChars())) + "]",
        RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant,
        TimeSpan.FromSeconds(DefaultTimeOutExpressionInSeconds));

    internal const int DefaultTimeOutExpressionInSeconds = 2;

    /// <summary>
    /// Each invalid character is replaced on its own. A name made only of invalid characters
    /// becomes a run of replacements.
    /// </summary>
    public static string SanitizeFileName(string fileName, string replacement = "_")
    {
        ArgumentNullException.ThrowIfNull(fileName, nameof(fileName));
        return InvalidFilenameExpression.Replace(fileName, replacement);
    }

    public static bool IsValidFilename(string fileName)
    {
        // Null and empty names are reported as invalid instead of throwing.
        if (string.IsNullOrEmpty(fileName))
        {
            return false;
        }

        if (InvalidFilenameExpression.IsMatch(fileName))
        {
            return false;
        }

        return true;
    }

    internal static bool IsFile(string fullPath)
    {
        return !IsFolder(fullPath);
    }

    /// <summary>
    /// A path counts as a folder when a folder exists there or when stripping its trailing
    /// separators leaves its own parent path. A path that no longer exists, such as a deleted
    /// folder, yields false unless it ends in a separator.
    /// </summary>
    internal static bool IsFolder(string fullPath)
    {
        if (string.IsNullOrEmpty(fullPath))
            throw new ArgumentException("No valid file path. File path cannot be null or empty.");

        var separator = Path.DirectorySeparatorChar.ToString();
        var isFolder = Directory.Exists(fullPath) || Path.GetDirectoryName(fullPath) == fullPath.TrimEnd(separator.ToCharArray());
        return isFolder;
    }
}
