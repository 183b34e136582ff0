/*
 * Builds process-value descriptors for generated PLC variables. CreateVariableName joins the name
 * parts with the target's divider. CreateValueInfo wraps that name and a data type in an
 * InternalProcessValueInfo. Its address takes its path and connection type from the target's
 * communication type: OPC UA uses the configured base path, ADS uses an empty path, and any other
 * type throws.
 */
using Calsavex.Connectivity.Common;
using Calsavex.Connectivity.Plc;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Types;
using System;
using System.Text;

namespace Bridelor.CodeGeneration.CodeGeneration
{
    internal class InternalProcessValueInfo(): IProcessValueInfo
    {
        public ProcessValueId Id { get; set; }

        public string Name { get; set; }
        public string? Display { get; set; }
        public Type DataType { get; set; }
        public object? InitValue { get; set; }
        public IValueConnectionAddress? Address { get; set; }
    }

    internal static class InternalProcessValueInfoHelper
    {
        /// <summary>
        /// The first part is read without a length check, so an empty parts array throws
        /// IndexOutOfRangeException. With parts "A", "B", "C" and divider "_", the result is
        /// "A_B_C". A single part is returned unchanged and no divider is read.
        /// </summary>
        internal static string CreateVariableName(TargetSystemInfoDto targetSystemInfo, params string[] variableNameParts)
        {
            StringBuilder vNameBuilder = new();
            vNameBuilder.Append(variableNameParts[0]);

            if (variableNameParts.Length <= 1)
            {
                return vNameBuilder.ToString();
            }

            string divider = targetSystemInfo.BaseDivider;
            for (int index = 1; index < variableNameParts.Length; index++)
            {
                vNameBuilder.Append(divider).Append(variableNameParts[index]);
            }

            return vNameBuilder.ToString();

        }

        internal static IProcessValueInfo CreateValueInfo(string variableName, Type dataType, TargetSystemInfoDto targetSystemInfo)
        {
            // A new Guid is created on each call, so two calls with the same name produce values
            // with different Ids.
            InternalProcessValueInfo valueInfo = new()
            {
                Id = new ProcessValueId(Guid.NewGuid()),
                DataType = dataType
            };

            (string basePath, Calsavex.Connectivity.Common.ConnectionType connectionType) = GetConnectionInfo(targetSystemInfo);

            valueInfo.Name = variableName;
            // RelativePath and BasePath get the same base path. Each value also gets a new random
            // DeviceId instead of a shared device.
            valueInfo.Address = new InternalValueConnectionAddress
            {
                RelativePath = basePath,
                Symbol = variableName,
                ConnectionType = connectionType,
                DeviceId = new DeviceId(Guid.NewGuid()),
                BasePath = basePath
            };

            return valueInfo;
        }

        private static (string BasePath, Calsavex.Connectivity.Common.ConnectionType ConnectionType) GetConnectionInfo(TargetSystemInfoDto targetSystemInfo)
        {
            if (targetSystemInfo.CommunicationType == TargetSystemCommunicationType.OpcUa)
                return (targetSystemInfo.OpcUaBasePath, Calsavex.Connectivity.Common.ConnectionType.OpcUa);

            if (targetSystemInfo.CommunicationType == TargetSystemCommunicationType.ADS)
                return (string.Empty, Calsavex.Connectivity.Common.ConnectionType.Ads);

            // Any communication type other than OpcUa or ADS ends up here, so CreateValueInfo
            // throws before it builds a value.
            throw new ArgumentException($"{nameof(TargetSystemCommunicationType)} '{targetSystemInfo.CommunicationType}' is not allowed.");
        }
    }

    internal class InternalValueConnectionAddress: IValueConnectionAddress
    {
        public string? RelativePath { get; set; }

        /// <summary>
        /// The two parts are joined with no separator. For ADS, RelativePath is empty, so FullPath
        /// equals Symbol. A null RelativePath is treated as an empty string.
        /// </summary>
        public string FullPath 
        { get {
                return RelativePath + Symbol;
            } 
        }

        public Calsavex.Connectivity.Common.ConnectionType ConnectionType { get; set; }

        public DeviceId DeviceId { get; set; }

        public string BasePath { get; set; }

        public string Symbol { get; set; }
    }
}
