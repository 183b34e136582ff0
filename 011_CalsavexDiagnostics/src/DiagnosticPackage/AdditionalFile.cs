namespace Calsavex.Diagnostics.DiagnosticPackage;

/// <summary>
/// Store a file as string with the additional content
/// </summary>
public class AdditionalFile
{
    /// <summary>
    /// Filename
    /// </summary>
    public string FileName { get; init; }

    /// <summary>
    /// Content of the file as string
    /// </summary>
    /// <remarks>
    /// The content is saved 1:1 without any additional encoding (like HTML)
    /// </remarks>
    public string FileContent { get; init; }
}
