/*
 * Builds process value infos from variable definitions and HMI settings. CreateValueInfo copies
 * the variable's id, type and full PLC name into an InternalProcessValueInfo. It then gives the
 * info a connection address whose path and connection type come from GetConnectionInfo.
 */
using System.Text;
using Calsavex.Connectivity.Common;
using Calsavex.Connectivity.Plc;

namespace GarreZa.Hmi.Common.BridelorProject.ProcessValueDefinition;

internal static class InternalProcessValueInfoHelper
{
    /// <summary>
    /// Joins the parts with the settings' BaseDivider. With divider "." the parts A, B and C give
    /// "A.B.C", and a single part comes back unchanged. At least one part is needed, because the
    /// first element is read before the length check.
    /// </summary>
    internal static string CreateVariableName(HmiSettings targetSystemInfo, params string[] variableNameParts)
    {
        var builder = new StringBuilder();
        builder.Append(variableNameParts[0]);

        if (variableNameParts.Length <= 1)
        {
            return builder.ToString();
        }

        var baseDivider = targetSystemInfo.BaseDivider;
        for (var i = 1; i < variableNameParts.Length; i++)
        {
            builder.Append(baseDivider).Append(variableNameParts[i]);
        }

        return builder.ToString();
    }
    
    public static IProcessValueInfo CreateValueInfo(VariableDefinition variable, HmiSettings hmiSettings)
    {
        var name = variable.VariableFullPlcName;
        var dataType = variable.VariableType;

        var valueInfo = new InternalProcessValueInfo { Id = new ProcessValueId(variable.VariableId), DataType = dataType };
        
        var connectionInfo = GetConnectionInfo(hmiSettings);

        valueInfo.Name = name;
        // RelativePath and BasePath get the same path. FullPath is therefore that path followed
        // directly by the symbol for OpcUa, and just the symbol for Ads and SimulatedFromFile.
        // Each call draws a new random DeviceId.
        valueInfo.Address = new InternalValueConnectionAddress
        {
            RelativePath = connectionInfo.Path,
            Symbol = name,
            ConnectionType = connectionInfo.ConnectionType,
            DeviceId = new DeviceId(Guid.NewGuid()),
            BasePath = connectionInfo.Path
        };
        
        return valueInfo;
    }

    /// <summary>
    /// Only OpcUa, Ads and SimulatedFromFile are accepted; any other type throws ArgumentException.
    /// Only OpcUa carries a base path.
    /// </summary>
    private static (string Path, ConnectionType ConnectionType) GetConnectionInfo(HmiSettings targetSystemInfo)
    {
        if (targetSystemInfo.ConnectionType.Equals(ConnectionType.OpcUa))
        {
            return (targetSystemInfo.BasePath,
                ConnectionType.OpcUa);
        }

        if (targetSystemInfo.ConnectionType.Equals(ConnectionType.Ads))
        {
            return (string.Empty, // Since the ADS connection has no 'path'
                ConnectionType.Ads);
        }

        if (targetSystemInfo.ConnectionType.Equals(ConnectionType.SimulatedFromFile))
        {
            return (string.Empty,
                ConnectionType.SimulatedFromFile);
        }

        throw new ArgumentException($"{nameof(targetSystemInfo.ConnectionType)} '{targetSystemInfo.ConnectionType}' is not allowed.");
    }
}
