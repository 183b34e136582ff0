/*
 * Builds an encrypted diagnostic package and unpacks it again. CreateDiagnosticPackage gathers the
 * selected data folders, system information, log files and caller-supplied files into a TempZip
 * staging folder. It zips that folder beside it, encrypts the zip with AES into the final file,
 * and then deletes the staging folder and the plain zip. UnpackPackage runs the reverse path: it
 * decrypts to a temporary zip beside the package, extracts that zip into a folder named after the
 * package, and deletes the temporary zip. Both directions take the key from the same environment
 * variable and share one IV string, so a package unpacks only where that variable holds the same
 * value.
 */
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using Calsavex.AppFactory;
using Calsavex.Shared.Types.Result;

namespace Calsavex.Diagnostics.DiagnosticPackage;

internal class DiagnosticPackageService : IDiagnosticPackageService, ISharedService {
    private const string PrefixDiagnoseFile = "Diagnostic_";
    private const string PrefixTempZipFile = "TemporaryZip_";
    private const string FileExtensionZip = "zip";
    private const string FileExtensionDiagnosticFile = "seodiagnose";
    private readonly IDiagnosticPackageDataExtension _diagnosticPackageDataExtension;
    private const string TempZipFolder = "TempZip";
    private List<OperationResult<string>> _testData;
    private const string PasswordVariable = "CALSAVEX_DIAGNOSTIC_PACKAGE_KEY";
    /// <summary>
    /// The variable is read on every access, so a missing variable throws InvalidOperationException
    /// where the key is used, not when the service is constructed.
    /// </summary>
    private static string Password => Environment.GetEnvironmentVariable(PasswordVariable)
        ?? throw new InvalidOperationException($"No diagnostic package key: set the environment variable {PasswordVariable}.");
    /// <summary>
    /// Eight characters encode to 16 bytes in UTF-16, which matches the 16-byte AES block size the
    /// IV must have.
    /// </summary>
    private const string Iv = "CHANGEIV";

    //Services to Inject:
    public DiagnosticPackageService(IDiagnosticPackageDataExtension diagnosticPackageDataExtension) {
        _diagnosticPackageDataExtension = diagnosticPackageDataExtension;
    }

    public async Task CreateDiagnosticPackage(DiagnosticPackageConfig config, params AdditionalFile[] additionalFiles) {
        ArgumentNullException.ThrowIfNull(config);
        // Reading the key first makes a missing variable fail before any staging folder or file is
        // written.
        var password = Password;
        var zipFolderPath = Path.Combine(config.FolderPathDiagnosticPackage, TempZipFolder);

        FillDiagnosticPackage(config, zipFolderPath, additionalFiles);

        // The temporary zip sits in the package folder, outside the staging folder it is built
        // from, so the archive never tries to include itself.
        var tempZipTargetFilePath = CreateTimeStampFilePath(config.FolderPathDiagnosticPackage, PrefixTempZipFile, FileExtensionZip);
        var diagnosticPackageTargetFilePath = CreateTimeStampFilePath(config.FolderPathDiagnosticPackage, PrefixDiagnoseFile, FileExtensionDiagnosticFile);
        CreatePackage(zipFolderPath, tempZipTargetFilePath);
        await EncryptFile(tempZipTargetFilePath, diagnosticPackageTargetFilePath, password);

        //Cleanup
        Directory.Delete(zipFolderPath, true);
        CleanupExistingFile(tempZipTargetFilePath);
    }

    private void FillDiagnosticPackage(DiagnosticPackageConfig config, string zipFolderPath, AdditionalFile[] additionalFiles) {
        // The folder is created up front so the zip step has a folder to read even when no section
        // is selected and no additional file is passed; the result is then an empty archive.
        Directory.CreateDirectory(zipFolderPath);

        if (config.IncludeData) {
            var targetFolderPath = Path.Combine(zipFolderPath, "Data");
            SaveData(targetFolderPath);
        }

        if (config.IncludeSystemInformation) {
            var targetFolderPath = Path.Combine(zipFolderPath, "System");
            SaveSystemInformation(targetFolderPath);
        }

        if (config.IncludeLogging) {
            var targetFolderPath = Path.Combine(zipFolderPath, "Logging");
            SaveLogFiles(targetFolderPath);
        }

        if (additionalFiles is { Length: > 0 }) {
            var targetFolderPath = Path.Combine(zipFolderPath, "General");
            StoreAdditionalFiles(targetFolderPath, additionalFiles);
        }
    }

    private void CreatePackage(string folderPath, string zipFilePath) {
        ZipFile.CreateFromDirectory(folderPath, zipFilePath);
    }

    private static string CreateTimeStampFilePath(string folderPath, string filePrefix, string fileExtension) {
        var time = DateTime.Now;
        var fileName = $"{filePrefix}{time.ToString("yyyyMMddHHmmss")}.{fileExtension}";
        return Path.Combine(folderPath, fileName);
    }

    private void SaveData(string targetFolderPath) {
        var rootFolders = _diagnosticPackageDataExtension.GetDataRootFolderPath();
        var i = 1;

        foreach (var folderPath in rootFolders) {
            // Trimming the trailing separator makes DirectoryInfo.Name return the last folder name
            // instead of an empty string, so C:\App\Logs\ gives Logs.
            var directoryName = new DirectoryInfo(Path.TrimEndingDirectorySeparator(folderPath)).Name;
            // The running D index keeps roots with the same last name apart: two roots both ending
            // in Logs land in Data\D1\Logs and Data\D2\Logs.
            var folderPathTarget = $"{Path.Combine(targetFolderPath, $"D{i}", directoryName)}\\";
            i++;

            var filePaths = Directory.GetFiles(folderPath, "*", SearchOption.AllDirectories);

            foreach (var filePath in filePaths) {
                // Swaps the root prefix for the staging prefix and keeps the relative subfolder
                // path, so nested files keep their layout.
                var resultFilePath = filePath.Replace(folderPath, folderPathTarget);
                CreateDirectoryStructure(resultFilePath);
                CleanupExistingFile(resultFilePath);

                File.Copy(filePath, resultFilePath);
            }
        }
    }

    private void CreateHeapTestData() {
        _testData = [];

        for (int i = 0; i < 5000; i++) {
            var item = OperationResult<string>.Create("xxx");
            _testData.Add(item);
        }
    }

    private void StoreAdditionalFiles(string targetFolderPath, AdditionalFile[] additionalFiles) {
        foreach (var additionalFile in additionalFiles) {
            // GetFileName drops any directory part, so every additional file lands flat in
            // General, and a later file with the same name replaces an earlier one.
            var fileName = Path.GetFileName(additionalFile.FileName);
            var filePath = Path.Combine(targetFolderPath, fileName);

            CreateDirectoryStructure(filePath);
            CleanupExistingFile(filePath);

            // The file was just deleted, so appending writes the content as a fresh file.
            File.AppendAllText(filePath, additionalFile.FileContent);
        }
    }

    private void SaveSystemInformation(string targetFolderPath) {
        string fileContent;

        try {
            var systemInformation = SystemInformationReader.ReadSystemInformation();
            fileContent = FormatSystemInfo(systemInformation);
        }
        catch (Exception) {
            fileContent = "Not able to read System Information";
        }

        var filePath = Path.Combine(targetFolderPath, "SystemInfo.txt");
        CreateDirectoryStructure(filePath);
        CleanupExistingFile(filePath);
        File.AppendAllText(filePath, fileContent);
    }

    private void SaveLogFiles(string targetFolderPath) {
        var logFilePaths = _diagnosticPackageDataExtension.GetLogFilePaths();
        CopyToTarget(targetFolderPath, logFilePaths);
    }

    private string FormatSystemInfo(SystemInformationData systemInfo) {
        var sb = new StringBuilder();
        sb.AppendLine("----------------------------- System Info -----------------------------");
        sb.AppendLine();

        sb.AppendLine($"OS: {systemInfo.OsVersion}");
        sb.AppendLine($"Current available processors: {systemInfo.ProcessorsCurrentlyAvailable}");
        sb.AppendLine($"CLR version: {systemInfo.ClrVersion}");
        sb.AppendLine($"Bytes Memory Page: {systemInfo.BytesSystemMemoryPage}");
        sb.AppendLine($"Is 64 Bit: {systemInfo.Is64Bit}");
        sb.AppendLine($"Drives: {systemInfo.DriveNames}");

        sb.AppendLine();
        sb.AppendLine($"Additional Info: {systemInfo.AdditionalProcessorInfo}");

        return sb.ToString();
    }

    /// <summary>
    /// Copies the files flat into the target folder by file name only, so two sources with the same
    /// name leave just the last one copied.
    /// </summary>
    private static void CopyToTarget(string targetFolderPath, string[] filePaths) {
        foreach (var filePath in filePaths) {
            var fileName = Path.GetFileName(filePath);
            var logFilePath = Path.Combine(targetFolderPath, fileName);
            CreateDirectoryStructure(logFilePath);
            CleanupExistingFile(logFilePath);

            File.Copy(filePath, logFilePath);
        }
    }

    private static void CleanupExistingFile(string filePath) {
        if (File.Exists(filePath)) File.Delete(filePath);
    }

    private static void CreateDirectoryStructure(string filePath) {
        var folder = Path.GetDirectoryName(filePath);

        // GetDirectoryName returns null for a root path, and then nothing is created.
        if (folder is not null && !Directory.Exists(folder))
            Directory.CreateDirectory(folder);
    }

    public Task<DiagnosticUnpackInformation> UnpackPackage(string filePathDiagnosePackage, DirectoryInfo directoryInfoUnpackTarget) {
        //Decrypt
        var fileFilePath = Path.GetDirectoryName(filePathDiagnosePackage);
        // The temporary zip is written beside the package file and is named after the current
        // second.
        var tempZipFilePath = CreateTimeStampFilePath(fileFilePath, PrefixTempZipFile, FileExtensionZip);
        DecryptFile(filePathDiagnosePackage, tempZipFilePath, Password);

        //Unpack
        var fileFileName = Path.GetFileNameWithoutExtension(filePathDiagnosePackage);
        // Extracts into a subfolder named after the package file without its extension, and
        // overwrites files left by an earlier unpack of the same package.
        var destinationFolder = Path.Combine(directoryInfoUnpackTarget.FullName, fileFileName);
        ZipFile.ExtractToDirectory(tempZipFilePath, destinationFolder, overwriteFiles: true);

        //Cleanup
        CleanupExistingFile(tempZipFilePath);

        // All the work above runs synchronously; the result is wrapped in an already completed
        // task.
        return Task.FromResult(new DiagnosticUnpackInformation {
            DestinationFolderPath = destinationFolder
        });
    }

    private async Task EncryptFile(string fileToEncrypt, string targetFile, string password) {
        // Task.Run moves the byte-by-byte copy off the caller's thread.
        await Task.Run(() => {
            var unicode = new UnicodeEncoding();
            // UTF-16 gives two bytes per character, so AES accepts the key only if the variable
            // holds 8, 12 or 16 characters (16, 24 or 32 bytes); any other length throws when the
            // encryptor is created.
            var key = unicode.GetBytes(password);
            var iv = unicode.GetBytes(Iv);

            var targetFileStream = new FileStream(targetFile, FileMode.Create);
            // Aes.Create defaults to CBC mode with PKCS7 padding, and DecryptFile relies on the
            // same defaults to reverse the output.
            var encryption = Aes.Create(); // Rijndael

            var cryptoStream = new CryptoStream(targetFileStream, encryption.CreateEncryptor(key, iv), CryptoStreamMode.Write);

            var fsIn = new FileStream(fileToEncrypt, FileMode.Open);
            int data;

            while ((data = fsIn.ReadByte()) != -1) cryptoStream.WriteByte((byte)data);

            fsIn.Close();
            // Closing the crypto stream before the file stream writes the final padded block; in
            // the other order that block could not reach the already closed file.
            cryptoStream.Close();
            targetFileStream.Close();
        });
    }

    private void DecryptFile(string fileToDecrypt, string targetFile, string password) {
        var unicode = new UnicodeEncoding();
        var key = unicode.GetBytes(password);
        var iv = unicode.GetBytes(Iv);

        // Despite its name, this stream reads the encrypted input, and the plain bytes go to
        // fsOut.
        var targetFileStream = new FileStream(fileToDecrypt, FileMode.Open);
        var encrypt = Aes.Create();

        var cryptoStream = new CryptoStream(targetFileStream, encrypt.CreateDecryptor(key, iv), CryptoStreamMode.Read);

        var fsOut = new FileStream(targetFile, FileMode.Create);
        int data;

        while ((data = cryptoStream.ReadByte()) != -1) fsOut.WriteByte((byte)data);

        fsOut.Close();
        cryptoStream.Close();
        targetFileStream.Close();
    }
}

public sealed class DiagnosticUnpackInformation {
    /// <summary>
    /// Sets the path to empty so readers see a non-null string unless an initializer sets null.
    /// </summary>
    public DiagnosticUnpackInformation() {
        DestinationFolderPath = string.Empty;
    }

    public string DestinationFolderPath { get; init; }
}
