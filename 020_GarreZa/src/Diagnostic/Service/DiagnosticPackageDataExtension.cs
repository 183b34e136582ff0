using System.IO;
using System.Linq;
using Calsavex.Diagnostics.DiagnosticPackage;
using Calsavex.Logging;

namespace GarreZa.Diagnostic.Service;

/// <summary>
/// Gives the diagnostic package the studio's log files and its application data folder.
/// </summary>
internal class DiagnosticPackageDataExtension : IDiagnosticPackageDataExtension
{
    public string[] GetLogFilePaths() =>
        Directory.Exists(Log.LogFolderPath) ? Directory.GetFiles(Log.LogFolderPath, "*.log") : [];

    public string[] GetDataRootFolderPath() =>
        new[] { GlobalConstants.AppDataFolderPath }.Where(Directory.Exists).ToArray();
}
