/*
 * Converts zone collections between the DTO form used by the model and the entity form used by
 * file storage, in both directions. Each direction walks the same nesting: a collection maps its
 * zone list, each zone maps its SpecificInfo list, and each specific-info item maps FunctionsLite
 * through FunctionInstanceMapper. Every private helper is named Map, and the compiler picks the
 * overload by parameter type: helpers taking IEnumerable of DTOs build entities, helpers taking
 * List of entities build DTOs. The two directions mirror each other field for field, so a property
 * added on one side needs a line in both zone mappers and both specific-info mappers.
 */
using System.Collections.Generic;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Storage.File;

namespace Bridelor.Project.Model.StorageMapper;

internal static class ZoneMapper
{
    /// <summary>
    /// Entry point for saving: builds the storage entity from the model collection, copying Id and
    /// Name and mapping every zone.
    /// </summary>
    internal static ZoneCollectionEntity Map(ZoneCollectionDto from)
    {
        return new ZoneCollectionEntity
        {
            Id    = from.Id,
            Name  = from.Name,
            Zones = Map(from.Zones)
        };
    }
    
    /// <summary>
    /// Keeps input order, so the stored list has the zones in the order the DTO held them; an empty
    /// input gives an empty list.
    /// </summary>
    private static List<ZoneSpecificInfoEntity> Map(IEnumerable<ZoneSpecificInfoDto> listFrom)
    {
        var listDto = new List<ZoneSpecificInfoEntity>();
        foreach (var dto in listFrom)
        {
            listDto.Add(Map(dto));
        }

        return listDto;
    }

    private static ZoneSpecificInfoEntity Map(ZoneSpecificInfoDto from)
    {
        // ZoneId and ZoneType are passed to the constructor and then assigned again with the same
        // values in the initializer.
        var dto = new ZoneSpecificInfoEntity(from.ZoneId, from.ZoneType)
        {
            ZoneId                        = from.ZoneId,
            ZoneType                      = from.ZoneType,
            VirtualInputDelay             = from.VirtualInputDelay,
            VirtualInput                  = from.VirtualInput,
            VirtualInputInverted          = from.VirtualInputInverted,
            InputMode                     = from.InputMode,
            InputAnalogFunction           = from.InputAnalogFunction,
            InputAnalogSetpoint           = from.InputAnalogSetpoint,
            InputExpression               = from.InputExpression,
            InputAnalogSetpointParameter  = from.InputAnalogSetpointParameter,
            InputParameter                = from.InputParameter,
            WindowParameterUpperLimit     = from.WindowParameterUpperLimit,
            WindowParameterLowerLimit     = from.WindowParameterLowerLimit,
            InputParameterList            = from.InputParameterList,
            OutputDistribution            = from.OutputDistribution,
            OutputDistributionStored      = from.OutputDistributionStored,
            DeclarationAsHardwareInput    = from.DeclarationAsHardwareInput,
            InputDescription              = from.InputDescription,
            VirtualOutput                 = from.VirtualOutput,
            OutputGroup                   = from.OutputGroup,
            OutputMode                    = from.OutputMode,
            OutputAnalogValue             = from.OutputAnalogValue,
            OutputAnalogSetpointParameter = from.OutputAnalogSetpointParameter,
            OutputParameter               = from.OutputParameter,
            DeclarationAsHardwareOutput   = from.DeclarationAsHardwareOutput,
            OutputDescription             = from.OutputDescription,
            OutputParameterList           = from.OutputParameterList,
            ZoneMapped                    = from.ZoneMapped,
            ZoneExtends                   = from.ZoneExtends,
            DecisionCriteria              = from.DecisionCriteria,
            DecisionPathZone              = from.DecisionPathZone,
            DecisionPathParameter         = from.DecisionPathParameter,
            DecisionPathZoneInverted      = from.DecisionPathZoneInverted,
            DecisionVariableSource        = from.DecisionVariableSource,
            DecisionVariableId            = from.DecisionVariableId,
            GhostMode                     = from.GhostMode,
            GhostModeDelay                = from.GhostModeDelay,
            FunctionsLite                 = FunctionInstanceMapper.Map(from.FunctionsLite)
        };
        
        return dto;
    }
    
    /// <summary>
    /// Same loop as the specific-info helper, applied to zones; each zone's own SpecificInfo is
    /// mapped inside Map(ZoneDto).
    /// </summary>
    private static List<ZoneEntity> Map(IEnumerable<ZoneDto> listFrom)
    {
        var listDto = new List<ZoneEntity>();
        foreach (var dto in listFrom)
        {
            listDto.Add(Map(dto));
        }

        return listDto;
    }

    private static ZoneEntity Map(ZoneDto from)
    {
        var dto = new ZoneEntity
        {
            Id                       = from.Id,
            Name                     = from.Name,
            Description              = from.Description,
            Group                    = from.Group,
            HmiDisplayText           = from.HmiDisplayText,
            HmiDisplayTextInverted   = from.HmiDisplayTextInverted,
            HmiButton                = from.HmiButton,
            HmiButtonText            = from.HmiButtonText,
            PairCheck                = from.PairCheck,
            PairCheckGroup           = from.PairCheckGroup,
            Lamp                     = from.Lamp,
            LampPair                 = from.LampPair,
            IsSystemZone             = from.IsSystemZone,
            ZoneValueIndex           = from.ZoneMatrixIndex,
            SystemZoneType           = from.SystemZoneType,
            Visible                  = from.Visible,
            SpecificInfo             = Map(from.SpecificInfo)
        };
        
        return dto;
    }

    /// <summary>
    /// Entry point for loading: the name goes through the ZoneCollectionDto constructor, and Id and
    /// the zones are set in the initializer.
    /// </summary>
    internal static ZoneCollectionDto Map(ZoneCollectionEntity from)
    {
        return new ZoneCollectionDto(from.Name)
        {
            Id    = from.Id,
            Zones = Map(from.Zones)
        };
    }
    
    /// <summary>
    /// Takes a List rather than IEnumerable, which is what keeps this overload apart from the
    /// DTO-to-entity one with the same name.
    /// </summary>
    private static List<ZoneSpecificInfoDto> Map(List<ZoneSpecificInfoEntity> listFrom)
    {
        var listDto = new List<ZoneSpecificInfoDto>();
        foreach (var dto in listFrom)
        {
            listDto.Add(Map(dto));
        }

        return listDto;
    }

    private static ZoneSpecificInfoDto Map(ZoneSpecificInfoEntity from)
    {
        // Mirror of the DTO-to-entity specific-info mapping; ZoneId and ZoneType again reach both
        // the constructor and the initializer.
        var dto = new ZoneSpecificInfoDto(from.ZoneId, from.ZoneType)
        {
            ZoneId                        = from.ZoneId,
            ZoneType                      = from.ZoneType,
            VirtualInputDelay             = from.VirtualInputDelay,
            VirtualInput                  = from.VirtualInput,
            VirtualInputInverted          = from.VirtualInputInverted,
            InputMode                     = from.InputMode,
            InputAnalogFunction           = from.InputAnalogFunction,
            InputAnalogSetpoint           = from.InputAnalogSetpoint,
            InputExpression               = from.InputExpression,
            InputAnalogSetpointParameter  = from.InputAnalogSetpointParameter,
            InputParameter                = from.InputParameter,
            WindowParameterUpperLimit     = from.WindowParameterUpperLimit,
            WindowParameterLowerLimit     = from.WindowParameterLowerLimit,
            InputParameterList            = from.InputParameterList,
            OutputDistribution            = from.OutputDistribution,
            OutputDistributionStored      = from.OutputDistributionStored,
            DeclarationAsHardwareInput    = from.DeclarationAsHardwareInput,
            InputDescription              = from.InputDescription,
            VirtualOutput                 = from.VirtualOutput,
            OutputGroup                   = from.OutputGroup,
            OutputMode                    = from.OutputMode,
            OutputAnalogValue             = from.OutputAnalogValue,
            OutputAnalogSetpointParameter = from.OutputAnalogSetpointParameter,
            OutputParameter               = from.OutputParameter,
            DeclarationAsHardwareOutput   = from.DeclarationAsHardwareOutput,
            OutputDescription             = from.OutputDescription,
            OutputParameterList           = from.OutputParameterList,
            ZoneMapped                    = from.ZoneMapped,
            ZoneExtends                   = from.ZoneExtends,
            DecisionCriteria              = from.DecisionCriteria,
            DecisionPathZone              = from.DecisionPathZone,
            DecisionPathParameter         = from.DecisionPathParameter,
            DecisionPathZoneInverted      = from.DecisionPathZoneInverted,
            DecisionVariableSource        = from.DecisionVariableSource,
            DecisionVariableId            = from.DecisionVariableId,
            GhostMode                     = from.GhostMode,
            GhostModeDelay                = from.GhostModeDelay,
            FunctionsLite                 = FunctionInstanceMapper.Map(from.FunctionsLite)
        };
        
        return dto;
    }

    /// <summary>
    /// Keeps stored order, so a load followed by a save leaves the zone order unchanged.
    /// </summary>
    private static List<ZoneDto> Map(List<ZoneEntity> listFrom)
    {
        var listDto = new List<ZoneDto>();
        foreach (var dto in listFrom)
        {
            listDto.Add(Map(dto));
        }

        return listDto;
    }

    private static ZoneDto Map(ZoneEntity from)
    {
        // The name goes in through the constructor, so Name does not appear in the initializer
        // below.
        var dto = new ZoneDto(from.Name)
        {
            Id                       = from.Id,
            Description              = from.Description,
            Group                    = from.Group,
            HmiDisplayText           = from.HmiDisplayText,
            HmiDisplayTextInverted   = from.HmiDisplayTextInverted,
            HmiButton                = from.HmiButton,
            HmiButtonText            = from.HmiButtonText,
            PairCheck                = from.PairCheck,
            PairCheckGroup           = from.PairCheckGroup,
            Lamp                     = from.Lamp,
            LampPair                 = from.LampPair,
            IsSystemZone             = from.IsSystemZone,
            ZoneMatrixIndex          = from.ZoneValueIndex,
            SystemZoneType           = from.SystemZoneType,
            Visible                  = from.Visible,
            SpecificInfo             = Map(from.SpecificInfo)
        };
        
        return dto;
    }
}
