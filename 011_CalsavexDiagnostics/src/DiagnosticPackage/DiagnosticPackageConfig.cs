namespace Calsavex.Diagnostics.DiagnosticPackage;

/// <summary>
/// Configuration for a diagnostic package, separated in required and optional (see <see cref="DiagnosticPackageConfigBuilder"/> for more information
/// </summary>
public sealed class DiagnosticPackageConfig
{
    /// <summary>
    /// Creates a configuration with an empty folder path.
    /// </summary>
    public DiagnosticPackageConfig()
    {
        // An empty path means no folder was chosen. DiagnosticPackageConfigBuilder.Build rejects a
        // null or empty path, so a config built there never keeps this default. The setters are
        // internal, so outside code gets values only through the builder.
        FolderPathDiagnosticPackage = string.Empty;
    }

    /// <summary>
    /// Should additional data from the <see cref="IDiagnosticPackageDataExtension"/> be part of the diagnostic package
    /// </summary>
    public bool IncludeData { get; internal set; }

    /// <summary>
    /// Should the log file(s) be part of the diagnostic package
    /// </summary>
    public bool IncludeLogging { get; internal set; }

    /// <summary>
    /// Should Heap Analysis be part of the diagnostic package
    /// </summary>
    public bool IncludeHeapAnalysis { get; internal set; }

    /// <summary>
    /// Shoul system information (CPU, MEMORY) be part of the diagnostic package
    /// </summary>
    public bool IncludeSystemInformation { get; internal set; }

    /// <summary>
    /// Where should the diagnostic package be stored
    /// </summary>
    public string FolderPathDiagnosticPackage { get; internal set; }
}
