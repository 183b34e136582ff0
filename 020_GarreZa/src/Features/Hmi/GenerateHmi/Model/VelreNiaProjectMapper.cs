/*
 * Copies the generated code's dissolved project into a VelreNiaProject tree. The entry method maps
 * each plant, and nested Map overloads descend through hardware zones to sequences, each mapping
 * its own CMZ and parameter collections; a separate overload builds the connection settings. Every
 * id is rewrapped into the matching VelreNia id type around the same Guid, so references between
 * plants, zones, sequences, CMZs and parameters still point at one another. Overload resolution
 * picks the Map for each source type, and no state is kept.
 */
using System.Collections.Generic;
using System.Linq;
using Bridelor.CodeGeneration.CodeGeneration.GenerationResult;
using Bridelor.Project.Model.Dto;
using GarreZa.Features.TargetSystem.Helper;
using GarreZa.Hmi.Common.Authentication;
using GarreZa.Hmi.Common.BridelorProject;
using GarreZa.Hmi.Common.BridelorProject.Ids;
using GarreZa.Hmi.Model;
using GarreZa.Hmi.Model.VelreNiaProject.Entities;
using GarreZa.Hmi.Model.VelreNiaProject.ProjectItems;
using CmzType = GarreZa.Hmi.Common.BridelorProject.Cmz.CmzType;

namespace GarreZa.Features.Hmi.GenerateHmi.Model;

/// <summary>
/// Builds the project the web HMI server reads (ProjectData/selmoproject.json) from the project the
/// PLC code was generated from: its plants, hardware zones and sequences with their CMZs,
/// parameters and zones, the connection settings of the target system and the HMI users.
/// </summary>
internal static class VelreNiaProjectMapper
{
    public static VelreNiaProject GetHmiProjectFromBridelorProject(HmiConfiguration hmiConfig, TargetSystemInfoDto targetSystem,
        CodeGenerationObjectsGlobal code, IReadOnlyList<HmiUserDto> users, HmiSettingsDto settings)
    {
        // A missing dissolved project or plant list yields a project with no plants instead of an
        // exception. The language list holds only the one code that is also set as the default, so
        // the HMI gets a single language.
        return new VelreNiaProject
        {
            Plants = (code.DissolvedProject?.Plants ?? new()).Select(Map).ToList(),
            Settings = Map(targetSystem, settings),
            DefaultLanguageLcidCode = "1033",
            LanguageLcidCodes = new List<string> { "1033" },
            Users = users.Select(_ => new HmiUser()).ToList()
        };
    }

    /// <summary>
    /// The plant's own id and its hardware zone, CMZ collection and parameter collection id lists
    /// are converted Guid for Guid. The collections must not be null, because Select throws on a
    /// null source. GroupCollection is always a new empty list.
    /// </summary>
    private static HmiProjectItemCollectionPlant Map(Bridelor.Project.Model.ProjectItems.ProjectItemCollectionPlant plant) => new()
    {
        PlantInfo = new HmiPlantInfoEntity
        {
            Id = new VelreNiaPlantId(plant.PlantInfo.Id.Guid),
            Name = plant.PlantInfo.Name,
            Description = plant.PlantInfo.Description,
            HwZoneIds = plant.PlantInfo.HwZoneIds.Select(id => new VelreNiaHardwareZoneId(id.Guid)).ToList(),
            CmzCollectionIds = plant.PlantInfo.CmzCollectionIds.Select(id => new VelreNiaCmzCollectionId(id.Guid)).ToList(),
            ParameterCollectionIds = plant.PlantInfo.ParameterCollectionIds.Select(id => new VelreNiaParameterCollectionId(id.Guid)).ToList()
        },
        CmzCollection = plant.CmzCollection.Select(Map).ToList(),
        ParameterCollection = plant.ParameterCollection.Select(Map).ToList(),
        HardwareZones = plant.HardwareZones.Select(Map).ToList(),
        GroupCollection = new List<HmiGroupCollectionEntity>()
    };

    /// <summary>
    /// This follows the same pattern one level down. The zone info keeps its sequence, CMZ and
    /// parameter collection id lists, and the zone's own collections and sequences are mapped item
    /// by item. These lists must not be null, while the single collections of each sequence may be.
    /// </summary>
    private static HmiProjectItemCollectionHwInfo Map(Bridelor.Project.Model.ProjectItems.ProjectItemCollectionHwInfo hwZone) => new()
    {
        HardwareZoneInfo = new HmiHardwareZoneInfoEntity
        {
            Id = new VelreNiaHardwareZoneId(hwZone.HardwareZoneInfo.Id.Guid),
            Name = hwZone.HardwareZoneInfo.Name,
            Description = hwZone.HardwareZoneInfo.Description,
            SequenceIds = hwZone.HardwareZoneInfo.SequenceIds.Select(id => new VelreNiaSequenceId(id.Guid)).ToList(),
            CmzCollectionIds = hwZone.HardwareZoneInfo.CmzCollectionIds.Select(id => new VelreNiaCmzCollectionId(id.Guid)).ToList(),
            ParameterCollectionIds = hwZone.HardwareZoneInfo.ParameterCollectionIds.Select(id => new VelreNiaParameterCollectionId(id.Guid)).ToList()
        },
        CmzCollection = hwZone.CmzCollection.Select(Map).ToList(),
        ParameterCollection = hwZone.ParameterCollection.Select(Map).ToList(),
        Sequences = hwZone.Sequences.Select(Map).ToList()
    };

    /// <summary>
    /// A sequence carries single collections rather than lists. A null CMZ, parameter or zone
    /// collection stays null in the result, so readers of the project must allow for it. The step
    /// collection id is copied, but no step collection is built. Zones keep their HMI texts and
    /// their button, pair-check and lamp settings; ZoneMatrixIndex is stored as ZoneValueIndex, and
    /// the system zone type is stored as its integer value.
    /// </summary>
    private static HmiProjectItemCollectionSequence Map(Bridelor.Project.Model.ProjectItems.ProjectItemCollectionSequence sequence) => new()
    {
        SequenceInfo = new HmiSequenceInfoEntity
        {
            Id = new VelreNiaSequenceId(sequence.SequenceInfo.Id.Guid),
            LastUpdateDateAsString = sequence.SequenceInfo.LastUpdateDateAsString,
            Name = sequence.SequenceInfo.Name,
            Description = sequence.SequenceInfo.Description,
            CmzCollectionId = new VelreNiaCmzCollectionId(sequence.SequenceInfo.CmzCollectionId.Guid),
            ParameterCollectionId = new VelreNiaParameterCollectionId(sequence.SequenceInfo.ParameterCollectionId.Guid),
            StepCollectionId = new VelreNiaStepCollectionId(sequence.SequenceInfo.StepCollectionId.Guid),
            ZoneCollectionId = new VelreNiaZoneCollectionId(sequence.SequenceInfo.ZoneCollectionId.Guid)
        },
        CmzCollection = sequence.CmzCollection == null ? null : Map(sequence.CmzCollection),
        ParameterCollection = sequence.ParameterCollection == null ? null : Map(sequence.ParameterCollection),
        ZoneCollection = sequence.ZoneCollection == null ? null : new ZoneCollectionEntity
        {
            Id = new VelreNiaZoneCollectionId(sequence.ZoneCollection.Id.Guid),
            Name = sequence.ZoneCollection.Name,
            Zones = sequence.ZoneCollection.Zones.Select(zone => new HmiZoneEntity
            {
                Id = new VelreNiaZoneId(zone.Id.Guid),
                Name = zone.Name,
                Description = zone.Description,
                HmiDisplayText = zone.HmiDisplayText,
                HmiButton = zone.HmiButton,
                HmiButtonText = zone.HmiButtonText,
                PairCheck = zone.PairCheck,
                PairCheckGroup = zone.PairCheckGroup,
                Lamp = zone.Lamp,
                LampPair = zone.LampPair,
                IsSystemZone = zone.IsSystemZone,
                ZoneValueIndex = zone.ZoneMatrixIndex,
                SystemZoneType = (int)zone.SystemZoneType,
                Visible = zone.Visible
            }).ToList()
        }
    };

    /// <summary>
    /// Plants, hardware zones and sequences all share this overload. The CMZ type crosses between
    /// enums through its integer value, so both enums must keep matching numbers. The connected
    /// parameter, the lower and upper window parameters and the group become VelreNia ids around
    /// the same Guids.
    /// </summary>
    private static HmiCmzCollectionEntity Map(CmzCollectionDto collection) => new()
    {
        Id = new VelreNiaCmzCollectionId(collection.Id.Guid),
        Name = collection.Name,
        Cmzs = collection.Cmzs.Select(cmz => new HmiCmzEntity
        {
            Id = new VelreNiaCmzId(cmz.Id.Guid),
            Name = cmz.Name,
            Description = cmz.Description,
            CmzType = (CmzType)(int)cmz.CmzType,
            VariableName = cmz.VariableName,
            Title = cmz.Title,
            DisplayText = cmz.DisplayText,
            Inverted = cmz.Inverted,
            DeclareAsInput = cmz.DeclareAsInput,
            AutoReset = cmz.AutoReset,
            ErrorDelay = cmz.ErrorDelay,
            ConnectedParameter = new VelreNiaParameterId(cmz.ConnectedParameter.Guid),
            ParameterWindowLower = new VelreNiaParameterId(cmz.ParameterWindowLower.Guid),
            ParameterWindowUpper = new VelreNiaParameterId(cmz.ParameterWindowUpper.Guid),
            Group = new VelreNiaGroupId(cmz.Group.Guid)
        }).ToList()
    };

    /// <summary>
    /// Plants, hardware zones and sequences also share this overload. Most fields are copied as
    /// they are, but a null LimitMin or LimitMax becomes 0, so the HMI cannot tell an absent limit
    /// from a limit of 0.
    /// </summary>
    private static HmiParameterCollectionEntity Map(ParameterCollectionDto collection) => new()
    {
        Id = new VelreNiaParameterCollectionId(collection.Id.Guid),
        Name = collection.Name,
        Parameters = collection.Parameters.Select(parameter => new HmiParameterEntity
        {
            Id = new VelreNiaParameterId(parameter.Id.Guid),
            Name = parameter.Name,
            Description = parameter.Description,
            DefaultDisplayText = parameter.DefaultDisplayText,
            PlcStringLength = parameter.PlcStringLength,
            Number = parameter.Number,
            HmiText = parameter.HmiText,
            VariableName = parameter.VariableName,
            VariableNameFullyQualified = parameter.VariableNameFullyQualified,
            LoadedValue = parameter.LoadedValue,
            IsNotNumeric = parameter.IsNotNumeric,
            Unit = parameter.Unit,
            IsTypeNotBool = parameter.IsTypeNotBool,
            LimitMin = parameter.LimitMin ?? 0,
            LimitMax = parameter.LimitMax ?? 0,
            DecimalPlace = parameter.DecimalPlace,
            DecimalDigits = parameter.DecimalDigits,
            HideInHmi = parameter.HideInHmi,
            Section = parameter.Section,
            Disable = parameter.Disable,
            Group = new VelreNiaGroupId(parameter.Group.Guid)
        }).ToList()
    };

    /// <summary>
    /// The connection settings come from the target system, plus one flag from the HMI settings.
    /// The connection type and both OPC UA security enums are translated by OpcUaEnumMapper, null
    /// strings become empty strings, and the ADS port and namespace index are copied unchanged. The
    /// TwinCAT fields and the OPC UA fields are all filled whichever connection type is chosen.
    /// </summary>
    private static HmiSettings Map(TargetSystemInfoDto targetSystem, HmiSettingsDto settings) => new()
    {
        ConnectionType = OpcUaEnumMapper.Map(targetSystem.CommunicationType),
        AmsNetId = targetSystem.TwinCatAmsNetId ?? string.Empty,
        AdsPort = targetSystem.TwinCatPlcPort,
        BasePath = targetSystem.OpcUaBasePath ?? string.Empty,
        ShowGlobalSequenceStepReset = settings.ShowGlobalSequenceStepReset,
        BaseNamespaceIndex = targetSystem.OpcUaBaseNamespaceIndex,
        OpcUaSecurityMode = OpcUaEnumMapper.Map(targetSystem.OpcUaSecurityMode),
        OpcUaSecurityPolicy = OpcUaEnumMapper.Map(targetSystem.OpcUaSecurityPolicy),
        OpcUaServerAddress = targetSystem.OpcUaAddress ?? string.Empty,
        OpcUaUsername = targetSystem.OpcUaUsername ?? string.Empty,
        OpcUaPassword = targetSystem.OpcUaPassword ?? string.Empty
    };
}
