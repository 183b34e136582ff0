/*
 * Read-only diagnostic details: software versions by name, PLC cycle time and PLC IP address.
 */
namespace GarreZa.Hmi.Plugin.Services;

public interface IDiagnoseService
{
    IDictionary<string, string> SoftwareVersions { get; }

    string PlcCycleTime { get; }

    string PlcIpAddress { get; }
}
