/*
 * Builds the display data for a zone's property view from a zone DTO and its sequence. GetZoneInfo
 * gathers the origin label, a flag that hides mode values, the input and output variable names and
 * an icon that GetZoneTypeIcon fetches through the style service. Every variable name is the
 * sequence name plus "_IOs." plus a member part. The input and output getters take that part from
 * GetVirtualInfo. GetVariableName and GetVariableNameFromZoneName build it from a direction
 * prefix, a declaration prefix and a given name.
 */
using GarreZaStyling.Resources;
using GarreZaStyling.Service;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Types;
using GarreZa.Property.Model;
using Calsavex.Shared.Types.Maybe;
using static Bridelor.CodeGeneration.Plc.Helper.HelperNames;
using GarreZa.Features.SystemLayer.View.Property;

namespace GarreZa.Features.SystemLayer.View
{
    internal static class ZonePropertyViewHelper
    {
        public static ZoneInfoData GetZoneInfo(IStudioStyleService studioStyleService, ZoneDto dto, SequenceInfoDto sequenceInfo)
        {
            // Only SystemZoneType.Function gets the function label; every other value, None
            // included, is shown as user-defined.
            var zoneOriginInfo = dto.SystemZoneType == SystemZoneType.Function
                ? SystemLayerPropertiesResource.ZoneOriginType_Function
                : SystemLayerPropertiesResource.ZoneOriginType_UserDefined;

            //Don't render Mode Values for different Zones
            var isSystemZoneOrInverted = dto.SystemZoneType != SystemZoneType.None ||
                                         dto.SpecificInfo.ZoneType == ZoneType.InputInverted;

            // The main name starts as the input name, and only Out and InOut zones (checked on
            // dto.ZoneType) replace it with the output name.
            var variableName = GetVariableNameInput(dto, sequenceInfo);
                
            if(dto.ZoneType == ZoneType.Out || dto.ZoneType == ZoneType.InOut)
            {
                variableName = GetVariableNameOutput(dto, sequenceInfo);
            }
            
            // VariableNameInput and VariableNameOutput are computed again on their own, so both
            // names are filled whatever the zone's direction.
            var zoneInfo = new ZoneInfoData
            {
                ZoneName = dto.Name,
                ZoneType = dto.ZoneType,
                SignalModeIn = dto.SpecificInfo.InputMode,
                SignalModeOut = dto.SpecificInfo.OutputMode,
                VariableName = variableName,
                SequenceName = sequenceInfo.Name,
                Input = dto.SpecificInfo.VirtualInput,
                VariableNameInput = GetVariableNameInput(dto, sequenceInfo),
                Output = dto.SpecificInfo.VirtualOutput,
                VariableNameOutput = GetVariableNameOutput(dto, sequenceInfo),
                IsSystemZoneOrInverted = isSystemZoneOrInverted,
                ZoneTypeIcon = GetZoneTypeIcon(studioStyleService, dto.ZoneType),
                ZoneOriginInfo = zoneOriginInfo
            };

            return zoneInfo;
        }

        public static object? GetZoneTypeIcon(IStudioStyleService studioStyleService, ZoneType zoneType)
        {
            // In and InputInverted share one icon key; any unlisted type yields a null key, so no
            // resource is requested and the icon is null.
            var iconKey = zoneType switch
            {
                ZoneType.In => StudioResourceKeys.WhiteTriangleLeft,
                ZoneType.InputInverted => StudioResourceKeys.WhiteTriangleLeft,
                ZoneType.Out => StudioResourceKeys.RedTriangleRight,
                ZoneType.InOut => StudioResourceKeys.CyanArrowLeftAndRight,
                ZoneType.MemorySet => StudioResourceKeys.YellowSquare,
                _ => default(StudioResourceKeys?)
            };
            
            return iconKey.HasValue
                ? studioStyleService.GetResource(iconKey.Value)
                : null;
        }

        public static string GetVariableNameInput(ZoneDto dto, SequenceInfoDto sequenceInfo)
        {
            // The inversion flag comes from SpecificInfo.ZoneType and is passed to GetVirtualInfo,
            // whose first item is read here as the input part.
            var isInverted = dto.SpecificInfo.ZoneType == ZoneType.InputInverted;
            var virtualInfos = GetVirtualInfo(dto, isInverted);
            if (virtualInfos.Item1.HasValue)
            {
                return sequenceInfo.Name + "_IOs." + virtualInfos.Item1.Value;
            }

            // With no value the member is the literal "???", e.g. sequence "Seq1" gives
            // "Seq1_IOs.???".
            return sequenceInfo.Name + "_IOs." + "???";
        }

        public static string GetVariableNameOutput(ZoneDto dto, SequenceInfoDto sequenceInfo)
        {
            var isInverted = dto.SpecificInfo.ZoneType == ZoneType.InputInverted;
            var virtualInfos = GetVirtualInfo(dto, isInverted);
            // The second item of the same tuple is read as the output part; the fallback matches
            // the input case.
            if (virtualInfos.Item2.HasValue)
            {
                return sequenceInfo.Name + "_IOs." + virtualInfos.Item2.Value;
            }

            return sequenceInfo.Name + "_IOs." + "???";
        }

        public static string GetVariableName(string name, ZoneDto dto, SequenceInfoDto sequenceInfo)
        {
            var ioPrefix = "i_";
            var zoneInfoData = dto.SpecificInfo;
            var inOutSignalMode = zoneInfoData.InputMode;
            // Out and InOut switch both the prefix and the mode, so the output mode decides the
            // declaration prefix. For name "Door" in sequence "Seq1" the result is "Seq1_IOs.o_"
            // plus that prefix plus "_Door".
            if (zoneInfoData.ZoneType == ZoneType.Out || zoneInfoData.ZoneType == ZoneType.InOut)
            {
                ioPrefix = "o_";
                inOutSignalMode = zoneInfoData.OutputMode;
            }

            var declarationPrefix = GetDeclarationPrefix(inOutSignalMode);

            return $"{sequenceInfo.Name}_IOs.{ioPrefix}{declarationPrefix}_{name}";
        }
        
        internal static string GetVariableNameFromZoneName(string name, ZoneType zoneType, ZoneSignalMode signalMode, SequenceInfoDto sequenceInfo)
        {
            var ioPrefix = "i_";
            // Unlike GetVariableName, only the direction prefix depends on the zone type, and the
            // given signal mode is used for both directions.
            if (zoneType == ZoneType.Out || zoneType == ZoneType.InOut)
            {
                ioPrefix = "o_";
            }

            var declarationPrefix = GetDeclarationPrefix(signalMode);

            return $"{sequenceInfo.Name}_IOs.{ioPrefix}{declarationPrefix}_{name}";
        }
    }
}
