namespace Calsavex.Diagnostics.DiagnosticPackage;

/// <summary>
/// Builder for <see cref="DiagnosticPackageConfig"/>
/// </summary>
public class DiagnosticPackageConfigBuilder
{
    /// <summary>
    /// Starts empty so Build throws until SetFolderPathDiagnosticPackage is called with a non-empty
    /// path.
    /// </summary>
    private string _folderPathDiagnosticPackage = string.Empty;
    private bool _includeData;
    private bool _includeLogging;
    private bool _includeheapAnalysis;
    private bool _includesystemInformation;

    /// <summary>
    /// Include data should be part of the diagnostic package. The data is read with the <see cref="IDiagnosticPackageDataExtension"/>
    /// </summary>
    /// <returns></returns>
    public DiagnosticPackageConfigBuilder IncludeAdditionalData()
    {
        // The Include methods only switch a flag on. Nothing turns it off again, and calling one
        // twice has no extra effect.
        _includeData = true;
        return this;
    }

    /// <summary>
    /// Should log files be part of the diagnostic package
    /// </summary>
    /// <returns></returns>
    public DiagnosticPackageConfigBuilder IncludeLogging()
    {
        _includeLogging = true;
        return this;
    }

    /// <summary>
    /// Include heap analysis
    /// </summary>
    /// <returns></returns>
    /// <remarks>Not implemented!</remarks>
    public DiagnosticPackageConfigBuilder IncludeHeapAnalysis()
    {
        _includeheapAnalysis = true;
        return this;
    }

    /// <summary>
    /// Include general system information in the report
    /// </summary>
    /// <returns></returns>
    public DiagnosticPackageConfigBuilder IncludeSystemInformation()
    {
        _includesystemInformation = true;
        return this;
    }

    /// <summary>
    /// # Mandatory step - Where should the diagnostic package be saved.
    /// 
    /// This method is necessary to be called before creating a diagnostic package
    /// </summary>
    /// <param name="folderPathDiagnosticPackage">Folder path (must exists)</param>
    /// <returns></returns>
    public DiagnosticPackageConfigBuilder SetFolderPathDiagnosticPackage(string folderPathDiagnosticPackage)
    {
        // The path is stored as given. It is checked only when Build runs.
        _folderPathDiagnosticPackage = folderPathDiagnosticPackage;
        return this;
    }

    /// <summary>
    /// # Mandatory step
    /// 
    /// Create a diagnostic package
    /// </summary>
    /// <returns>Created diagnostic package</returns>
    /// <exception cref="ArgumentException">If the folder not exists or no folder is represented, the method will throw an exception</exception>
    public DiagnosticPackageConfig Build()
    {
        // Validation runs before the config is created, so a failing builder never yields a
        // config.
        Validate();

        // Each call returns a new config from the current flags, so the builder can be reused.
        return new DiagnosticPackageConfig
        {
            IncludeData = _includeData,
            IncludeLogging = _includeLogging,
            IncludeHeapAnalysis = _includeheapAnalysis,
            IncludeSystemInformation = _includesystemInformation,
            FolderPathDiagnosticPackage = _folderPathDiagnosticPackage
        };
    }

    private void Validate()
    {
        // Only a null or empty path is rejected here.
        if (string.IsNullOrEmpty(_folderPathDiagnosticPackage)) throw new ArgumentException("Folder path diagnostic package cannot be empty or null");
    }
}
