using System.Runtime.InteropServices;

namespace Calsavex.Diagnostics.DiagnosticPackage;

/// <summary>
/// System facts written to SystemInfo.txt of a diagnostic package.
/// </summary>
internal sealed record SystemInformationData(
    string OsVersion,
    int ProcessorsCurrentlyAvailable,
    string ClrVersion,
    int BytesSystemMemoryPage,
    bool Is64Bit,
    string DriveNames,
    string AdditionalProcessorInfo);

/// <summary>
/// Reads the system facts of this machine from the runtime.
/// </summary>
internal static class SystemInformationReader
{
    public static SystemInformationData ReadSystemInformation() => new(
        Environment.OSVersion.ToString(),
        Environment.ProcessorCount,
        Environment.Version.ToString(),
        Environment.SystemPageSize,
        Environment.Is64BitOperatingSystem,
        string.Join(", ", Environment.GetLogicalDrives()),
        $"{RuntimeInformation.ProcessArchitecture}, {RuntimeInformation.OSDescription}");
}
