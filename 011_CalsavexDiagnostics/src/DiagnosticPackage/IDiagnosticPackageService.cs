/*
 * Shared service that asynchronously builds a package from a config plus any extra files, and
 * unpacks a package file into a given directory.
 */
using System.IO;
using System.Threading.Tasks;
using Calsavex.AppFactory;

namespace Calsavex.Diagnostics.DiagnosticPackage;

public interface IDiagnosticPackageService : ISharedService
{
    public Task CreateDiagnosticPackage(DiagnosticPackageConfig config, params AdditionalFile[] additionalFiles);

    public Task<DiagnosticUnpackInformation> UnpackPackage(string filePathDiagnosePackage, DirectoryInfo directoryInfoUnpackTarget);
}
