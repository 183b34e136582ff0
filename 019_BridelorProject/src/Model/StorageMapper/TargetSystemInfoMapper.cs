/*
 * Copies a target system's connection and runtime settings between the DTO and the file storage
 * entity, field for field in both directions. The settings fall into groups: model and
 * communication type, OPC UA base path and security, the AMS net id, local flag and PLC port,
 * history storage, report output, and a weekly schedule. The schedule is made of day flags with a
 * start and end hour and minute. No value is converted, validated or defaulted here, so whatever
 * range one side holds reaches the other side unchanged.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Storage.File;

namespace Bridelor.Project.Model.StorageMapper
{
    /// <summary>
    /// Both methods must name the same properties, because a property copied in only one direction
    /// is lost after a save and load.
    /// </summary>
    internal static class TargetSystemInfoMapper
    {
        /// <summary>
        /// Blank lines in the initializer separate the setting groups. Name is set in the
        /// initializer here, whereas the reverse Map passes it to the DTO constructor.
        /// </summary>
        internal static TargetSystemInfoEntity Map(TargetSystemInfoDto from)
        {
            // Hours and minutes of the daily window are separate fields, so a window from 8:30 to
            // 17:00 would travel as four numbers: 8, 30, 17 and 0.
            return new TargetSystemInfoEntity
            {
                Id = from.Id,
                Name = from.Name,
                Description = from.Description,
                TargetSystemModel = from.TargetSystemModel,
                CommunicationType = from.CommunicationType,
                
                OpcUaBasePath = from.OpcUaBasePath,
                OpcUaBaseNamespaceIndex = from.OpcUaBaseNamespaceIndex,
                BaseDivider = from.BaseDivider,
                TargetLicenseKey = from.TargetLicenseKey,
                
                TwinCatAmsNetId = from.TwinCatAmsNetId,
                TwinCatLocal = from.TwinCatLocal,
                TwinCatPlcPort = from.TwinCatPlcPort,
                
                OpcUaAddress = from.OpcUaAddress,
                OpcUaSecurityPolicy = from.OpcUaSecurityPolicy,
                OpcUaSecurityMode = from.OpcUaSecurityMode,
                OpcUaUsername = from.OpcUaUsername,
                OpcUaPassword = from.OpcUaPassword,
                OpcUaMonitoredItemsPerSubscription = from.OpcUaMonitoredItemsPerSubscription,
                
                HistoryDataFileFolder = from.HistoryDataFileFolder,
                StorageType = from.StorageType,
                StorageInterval = from.StorageInterval,
                StorageRingPufferSize = from.StorageRingPufferSize,
                
                ReportType = from.ReportType,
                Interval = from.Interval,
                ReportRingPufferSize = from.ReportRingPufferSize,
                ReportFolderPath = from.ReportFolderPath,
                
                EveryMonday = from.EveryMonday,
                EveryTuesday = from.EveryTuesday,
                EveryWednesday = from.EveryWednesday,
                EveryThursday = from.EveryThursday,
                EveryFriday = from.EveryFriday,
                EverySaturday = from.EverySaturday,
                EverySunday = from.EverySunday,
                FromHourEveryDay = from.FromHourEveryDay,
                FromMinuteEveryDay = from.FromMinuteEveryDay,
                ToHourEveryDay = from.ToHourEveryDay,
                ToMinuteEveryDay = from.ToMinuteEveryDay
            };
        }
        
        /// <summary>
        /// This is the reverse of the method above. The name goes through the DTO constructor and
        /// every other property through the initializer, with no Name assignment afterwards.
        /// </summary>
        internal static TargetSystemInfoDto Map(TargetSystemInfoEntity from)
        {
            // Day flags and the from and to times are copied one by one, so a property left out
            // here keeps whatever value the DTO constructor gives it.
            return new TargetSystemInfoDto(from.Name)
            {
                Id = from.Id,
                Description = from.Description,
                TargetSystemModel = from.TargetSystemModel,
                CommunicationType = from.CommunicationType,
                
                OpcUaBasePath = from.OpcUaBasePath,
                OpcUaBaseNamespaceIndex = from.OpcUaBaseNamespaceIndex,
                BaseDivider = from.BaseDivider,
                TargetLicenseKey = from.TargetLicenseKey,
                
                TwinCatAmsNetId = from.TwinCatAmsNetId,
                TwinCatLocal = from.TwinCatLocal,
                TwinCatPlcPort = from.TwinCatPlcPort,
                
                OpcUaAddress = from.OpcUaAddress,
                OpcUaSecurityPolicy = from.OpcUaSecurityPolicy,
                OpcUaSecurityMode = from.OpcUaSecurityMode,
                OpcUaUsername = from.OpcUaUsername,
                OpcUaPassword = from.OpcUaPassword,
                OpcUaMonitoredItemsPerSubscription = from.OpcUaMonitoredItemsPerSubscription,
                
                HistoryDataFileFolder = from.HistoryDataFileFolder,
                StorageType = from.StorageType,
                StorageInterval = from.StorageInterval,
                StorageRingPufferSize = from.StorageRingPufferSize,
                
                ReportType = from.ReportType,
                Interval = from.Interval,
                ReportRingPufferSize = from.ReportRingPufferSize,
                ReportFolderPath = from.ReportFolderPath,
                
                EveryMonday = from.EveryMonday,
                EveryTuesday = from.EveryTuesday,
                EveryWednesday = from.EveryWednesday,
                EveryThursday = from.EveryThursday,
                EveryFriday = from.EveryFriday,
                EverySaturday = from.EverySaturday,
                EverySunday = from.EverySunday,
                FromHourEveryDay = from.FromHourEveryDay,
                FromMinuteEveryDay = from.FromMinuteEveryDay,
                ToHourEveryDay = from.ToHourEveryDay,
                ToMinuteEveryDay = from.ToMinuteEveryDay
            };
        }
    }
}
