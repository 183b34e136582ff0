/*
 * Detects and replaces characters the current platform forbids in file names. It uses one shared,
 * compiled regex whose character class is built from Path.GetInvalidFileNameChars, and matching is
 * cut off after two seconds.
 */
using System.Text.RegularExpressions;

// ReSharper disable once CheckNamespace
namespace Calsavex.Shared.FileHandle;

internal static class FileHelper
{
    #region Fields

    internal const int DefaultTimeOutExpressionInSeconds = 2;

    #endregion
    #region IsValidFilename

    private static Regex InvalidFilenameExpression = new Regex(
        "[" + Regex.Escape(new string(Path.GetInvalidFileNameChars())) + "]",
        RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant,
        TimeSpan.FromSeconds(DefaultTimeOutExpressionInSeconds));

    /// <summary>
    /// Each forbidden character is replaced on its own, so "a/b" becomes "a_b"; an empty
    /// replacement deletes them, and a null name throws.
    /// </summary>
    public static string SanitizeFileName(string fileName, string replacement = "_")
    {
        ArgumentNullException.ThrowIfNull(fileName, nameof(fileName));

        return InvalidFilenameExpression.Replace(fileName, replacement);
    }

    public static bool IsValidFilename(string fileName)
    {
        if (InvalidFilenameExpression.IsMatch(fileName))
        {
            return false;
        }

        return true;
    }

    #endregion
}
