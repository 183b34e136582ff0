/*
 * Checks DiagnosticPackageService: it builds a package from a config and a data extension, unpacks
 * it again, and refuses to work without the key variable or a target folder. xUnit creates one
 * instance per test, so each test gets its own temporary root, which Dispose deletes. The key is
 * read from a process environment variable that the tests set or clear before creating a package.
 */
using Calsavex.Diagnostics.DiagnosticPackage;

namespace Calsavex.Diagnostics.Tests;

public class DiagnosticPackageTests : IDisposable
{
    /// <summary>
    /// The environment variable the tests set or clear to control package creation.
    /// </summary>
    private const string KeyVariable = "CALSAVEX_DIAGNOSTIC_PACKAGE_KEY";
    private readonly string _root = Directory.CreateTempSubdirectory("diagnostics").FullName;

    public void Dispose() => Directory.Delete(_root, true);

    /// <summary>
    /// Supplies fixed log file paths and data folders; these tests pass no data folders.
    /// </summary>
    private sealed class DataExtension(string[] logFiles, string[] dataFolders) : IDiagnosticPackageDataExtension
    {
        public string[] GetLogFilePaths() => logFiles;

        public string[] GetDataRootFolderPath() => dataFolders;
    }

    [Fact]
    public async Task PackageHoldsLogsSystemInfoAndAdditionalFilesAndUnpacksEncrypted()
    {
        Environment.SetEnvironmentVariable(KeyVariable, "0123456789abcdef");
        var logFile = Path.Combine(_root, "2024-01-02.log");
        File.WriteAllText(logFile, "log line");
        var packageFolder = Directory.CreateDirectory(Path.Combine(_root, "package")).FullName;
        var service = new DiagnosticPackageService(new DataExtension([logFile], []));
        var config = new DiagnosticPackageConfigBuilder()
            .IncludeLogging()
            .IncludeSystemInformation()
            .SetFolderPathDiagnosticPackage(packageFolder)
            .Build();

        // One additional file is passed alongside the config.
        await service.CreateDiagnosticPackage(config, new AdditionalFile { FileName = "notes.txt", FileContent = "hello" });

        // Only the encrypted package is left: the temporary folder and zip are removed.
        var package = Assert.Single(Directory.GetFileSystemEntries(packageFolder));
        Assert.EndsWith(".seodiagnose", package);
        // A zip archive starts with the byte 'P', so a different first byte shows the package is
        // not a bare zip.
        Assert.NotEqual((byte)'P', File.ReadAllBytes(package)[0]);

        // Unpacking goes into a separate folder, so the checks read only what came out of the
        // package.
        var unpacked = await service.UnpackPackage(package, Directory.CreateDirectory(Path.Combine(_root, "out")));

        // Logs land under Logging, additional files under General and system information under
        // System; with no data folders there is no Data folder.
        Assert.Equal("log line", File.ReadAllText(Path.Combine(unpacked.DestinationFolderPath, "Logging", "2024-01-02.log")));
        Assert.Equal("hello", File.ReadAllText(Path.Combine(unpacked.DestinationFolderPath, "General", "notes.txt")));
        Assert.Contains("Current available processors:", File.ReadAllText(Path.Combine(unpacked.DestinationFolderPath, "System", "SystemInfo.txt")));
        Assert.False(Directory.Exists(Path.Combine(unpacked.DestinationFolderPath, "Data")));
    }

    [Fact]
    public async Task PackageIsNotCreatedWithoutTheKeySetting()
    {
        // With the variable cleared, creating a package must throw.
        Environment.SetEnvironmentVariable(KeyVariable, null);
        var packageFolder = Directory.CreateDirectory(Path.Combine(_root, "package")).FullName;
        var service = new DiagnosticPackageService(new DataExtension([], []));
        var config = new DiagnosticPackageConfigBuilder().IncludeSystemInformation().SetFolderPathDiagnosticPackage(packageFolder).Build();

        await Assert.ThrowsAsync<InvalidOperationException>(() => service.CreateDiagnosticPackage(config));

        // The failed creation must leave nothing in the target folder.
        Assert.Empty(Directory.GetFileSystemEntries(packageFolder));
    }

    [Fact]
    public void ConfigWithoutTargetFolderIsRejected()
    {
        // Build rejects a config that has no target folder.
        Assert.Throws<ArgumentException>(() => new DiagnosticPackageConfigBuilder().IncludeLogging().Build());
    }
}
