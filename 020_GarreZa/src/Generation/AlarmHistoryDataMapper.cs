/*
 * Builds the history-service configuration for one plant from generated PLC code objects and
 * target system options. Map copies the plant's identity, builds service and report settings from
 * the options, then walks each hardware zone and its sequences, using helpers to turn zones and
 * steps into config entries. The class keeps no state, so Map can be called any number of times.
 * The enum conversions are plain casts, so they depend on the paired enums having matching numeric
 * values.
 */
namespace GarreZa.Generation;

using System;
using System.Collections.Generic;
using System.Linq;
using Calsavex.Connectivity.Common;
using Calsavex.DataStorage.Model.Common;
using Bridelor.CodeGeneration.CodeGeneration.GenerationResult;
using Bridelor.CodeGeneration.Plc.Helper;
using Bridelor.DataRecord.Data.Common;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Types;
using GarreZa.Features.TargetSystem.Helper;

/// <summary>
/// Maps generated PLC code data and target system info to DomainModel objects
/// which are needed to generate the history config
/// </summary>
internal static class AlarmHistoryDataMapper
{
    /// <summary>
    /// Converts generated code of project to domain model config format.
    /// </summary>
    /// <param name="codeResult">generated code</param>
    /// <param name="targetSystemInfoDto">generator options</param>
    /// <returns> plant config in DomainModel format</returns>
    public static HistoryConfigPlant Map(
        CodeGenerationObjectsGlobal codeResult,
        TargetSystemInfoDto targetSystemInfoDto)
    {
        var result = new HistoryConfigPlant();

        // First() throws if Plants is empty. Only the first entry, in enumeration order, is
        // mapped, and any further plants are ignored.
        var plant = codeResult.Plants.First().Value;
        result.Id = plant.Id.Guid;
        result.Name = plant.Name;
        result.GvlName = plant.GvlName;
        result.Settings = GetSettings(targetSystemInfoDto);
        result.ReportSettings = GetReportSettings(targetSystemInfoDto);

        // Zones are gathered in a local list and appended at the end. The shown code never assigns
        // HardwareZones or Sequences, so both must already be non-null after construction for Add
        // and AddRange to work.
        var hwZones = new List<HistoryConfigHardwareZone>();
        foreach (var hwZoneKvp in plant.HwZones)
        {
            var hwZone = hwZoneKvp.Value;
            var hw = new HistoryConfigHardwareZone();
            hw.Id = hwZone.Id.Guid;
            hw.Name = hwZone.Name;
            hw.GvlName = hwZone.GvlName;

            foreach (var seqKvp in hwZone.Sequences)
            {
                var seq = seqKvp.Value;
                var seqInfo = new HistoryConfigSequence();
                seqInfo.Id = seq.Id.Guid;
                seqInfo.Name = seq.Name;
                seqInfo.GvlName = seq.GvlName;
                // Zones are read from a plain sequence while steps come from a key/value
                // collection. Both keep the enumeration order of their source.
                seqInfo.Zones = GetZoneInfos(seq);
                seqInfo.Steps = GetStepInfos(seq);
                hw.Sequences.Add(seqInfo);
            }

            hwZones.Add(hw);
        }

        result.HardwareZones.AddRange(hwZones);

        return result;
    }

    /// <summary>
    /// Produces one HistoryConfigZone per source zone, in source order. A sequence with no zones
    /// yields an empty list, never null.
    /// </summary>
    private static List<HistoryConfigZone> GetZoneInfos(CodeGenerationObjectsSequence seq)
    {
        var zoneInfos = new List<HistoryConfigZone>();
        foreach (var zone in seq.Zones)
        {
            var info = new HistoryConfigZone
            {
                Name = zone.Name,
                Id = zone.Id.Guid,
                DisplayText = zone.HmiDisplayText,
                LampIndex = zone.LampIndex,
                LampPairIndex = zone.LampPairIndex,
            };

            zoneInfos.Add(info);
        }

        return zoneInfos;
    }

    /// <summary>
    /// Only each step's value is used and its key is discarded. Number comes from step.No
    /// unchanged, so duplicates or gaps pass straight through.
    /// </summary>
    private static List<HistoryConfigStep> GetStepInfos(CodeGenerationObjectsSequence seq)
    {
        var stepInfos = new List<HistoryConfigStep>();
        foreach (var stepKvp in seq.Steps)
        {
            var step = stepKvp.Value;
            var info = new HistoryConfigStep
            {
                Name = step.Name,
                Id = step.Id.Guid,
                Number = step.No,
            };

            stepInfos.Add(info);
        }

        return stepInfos;
    }

    /// <summary>
    /// Only OpcUa is singled out. Every other value, including any added later, falls back to Ads.
    /// </summary>
    private static ConnectionType Map(TargetSystemCommunicationType communicationType)
    {
        if (communicationType == TargetSystemCommunicationType.OpcUa)
        {
            return ConnectionType.OpcUa;
        }

        return ConnectionType.Ads;
    }

    private static HistoryConfigServiceSettings GetSettings(TargetSystemInfoDto targetSystem)
    {
        // When the PLC is local, the configured AMS Net Id is dropped and replaced with an empty
        // string, whatever the options hold.
        var amsNetId = targetSystem.TwinCatLocal ? string.Empty : targetSystem.TwinCatAmsNetId;
        // GetDataFromFiles is always true and UpdateRate is always 100, whatever the options say.
        // The OPC UA and ADS fields are filled regardless of ConnectionType.
        return new HistoryConfigServiceSettings
        {
            GetDataFromFiles = true,
            DataFileFolder = targetSystem.HistoryDataFileFolder,
            StorageType = ConvertStorageType(targetSystem.StorageType),
            TargetSystem = targetSystem.TargetSystemModel,
            StorageInterval = ConvertStorageInterval(targetSystem.StorageInterval),
            StorageRingPufferSize = targetSystem.StorageRingPufferSize,
            AdsPort = targetSystem.TwinCatPlcPort,
            AmsNetId = amsNetId,
            ConnectionType = Map(targetSystem.CommunicationType),
            OpcUaServerAddress = targetSystem.OpcUaAddress,
            OpcUaSecurityPolicy = OpcUaEnumMapper.Map(targetSystem.OpcUaSecurityPolicy),
            OpcUaSecurityMode = OpcUaEnumMapper.Map(targetSystem.OpcUaSecurityMode),
            OpcUaUsername = targetSystem.OpcUaUsername,
            OpcUaPassword = targetSystem.OpcUaPassword,
            BaseNamespaceIndex = targetSystem.OpcUaBaseNamespaceIndex,
            BasePath = targetSystem.OpcUaBasePath,
            UpdateRate = 100,
        };
    }

    /// <summary>
    /// Copies the report schedule one-to-one. The weekday flags and the from/to hour and minute
    /// values pass through without any range or ordering check.
    /// </summary>
    private static HistoryConfigReportSettings GetReportSettings(TargetSystemInfoDto targetSystemInfoDto)
    {
        return new HistoryConfigReportSettings
        {
            ReportType = ConvertReportType(targetSystemInfoDto.ReportType),
            Interval = ConvertInterval(targetSystemInfoDto.Interval),
            ReportRingPufferSize = targetSystemInfoDto.ReportRingPufferSize,
            ReportFolderPath = targetSystemInfoDto.ReportFolderPath,
            EveryMonday = targetSystemInfoDto.EveryMonday,
            EveryTuesday = targetSystemInfoDto.EveryTuesday,
            EveryWednesday = targetSystemInfoDto.EveryWednesday,
            EveryThursday = targetSystemInfoDto.EveryThursday,
            EveryFriday = targetSystemInfoDto.EveryFriday,
            EverySaturday = targetSystemInfoDto.EverySaturday,
            EverySunday = targetSystemInfoDto.EverySunday,
            FromHourEveryDay = targetSystemInfoDto.FromHourEveryDay,
            FromMinuteEveryDay = targetSystemInfoDto.FromMinuteEveryDay,
            ToHourEveryDay = targetSystemInfoDto.ToHourEveryDay,
            ToMinuteEveryDay = targetSystemInfoDto.ToMinuteEveryDay,
        };
    }

    /// <summary>
    /// The cast keeps the numeric value and does no range check. A value with no matching member
    /// gives an undefined StorageInterval without an exception, so both enums must keep the same
    /// member order and values.
    /// </summary>
    private static StorageInterval ConvertStorageInterval(HistoryStorageInterval storageInterval)
    {
        return (StorageInterval)storageInterval;
    }

    private static StorageType ConvertStorageType(HistoryStorageType storageType)
    {
        return (StorageType)storageType;
    }

    /// <summary>
    /// The same numeric-cast rule applies here and in ConvertInterval, so ReportType and
    /// ReportInterval must stay aligned with their History counterparts.
    /// </summary>
    private static ReportType ConvertReportType(HistoryReportType reportType)
    {
        return (ReportType)reportType;
    }

    private static ReportInterval ConvertInterval(HistoryReportInterval interval)
    {
        return (ReportInterval)interval;
    }
}
