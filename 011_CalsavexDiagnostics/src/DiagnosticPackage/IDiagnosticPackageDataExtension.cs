/*
 * Shared service that returns log file paths and data root folder paths, both as string arrays.
 */
using Calsavex.AppFactory;

namespace Calsavex.Diagnostics.DiagnosticPackage;

public interface IDiagnosticPackageDataExtension : ISharedService
{
    string[] GetLogFilePaths();

    string[] GetDataRootFolderPath();
}
