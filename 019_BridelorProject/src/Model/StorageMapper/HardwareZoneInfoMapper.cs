/*
 * Converts a hardware zone's settings between its DTO and storage entity. Saving copies the
 * SequenceIds, CmzCollectionIds and ParameterCollectionIds lists into new lists, while loading
 * assigns the entity's lists to the DTO directly. Every fault flag, key switch setting and
 * hardware address passes through unchanged both ways.
 */
namespace Bridelor.Project.Model.StorageMapper;

using global::Bridelor.Project.Model.Dto;
using global::Bridelor.Project.Model.Ids;
using global::Bridelor.Project.Model.Storage.File;

internal static class HardwareZoneInfoMapper
{
	internal static HardwareZoneInfoEntity Map(HardwareZoneInfoDto from)
	{
		// ToList gives the entity its own id lists, so editing the DTO's sequences after saving
		// leaves the entity as it was. The hardware addresses are copied as given, with no format
		// or range check here.
		return new HardwareZoneInfoEntity
		{
			Id = from.Id,
			Name = from.Name,
			Description = from.Description,
			SequenceIds = from.SequenceIds.ToList(),
			CmzCollectionIds = from.CmzCollectionIds.ToList(),
			ParameterCollectionIds = from.ParameterCollectionIds.ToList(),
			AutoResetHwZoneFatalFault = from.AutoResetHwZoneFatalFault,
			AutoResetHwZoneGateFortressFault = from.AutoResetHwZoneGateFortressFault,
			EocModeSafetyFunctionKeySwitchOn = from.EocModeSafetyFunctionKeySwitchOn,
			ManualModeHardwareAddress = from.ManualModeHardwareAddress,
			AutomaticModeHardwareAddress = from.AutomaticModeHardwareAddress,
			SafetyFunctionHardwareAddress = from.SafetyFunctionHardwareAddress,
			EmergencyStopRelayHardwareAddress = from.EmergencyStopRelayHardwareAddress,
			FaultResetHardwareAddress = from.FaultResetHardwareAddress,
			ReleaseHardwareAddress = from.ReleaseHardwareAddress,
			LampTestHardwareAddress = from.LampTestHardwareAddress,
			AutoLampHardwareAddress = from.AutoLampHardwareAddress,
			SafetyGateLampHardwareAddress = from.SafetyGateLampHardwareAddress,
			EmergencyStopLampHardwareAddress = from.EmergencyStopLampHardwareAddress,
			EocLampHardwareAddress = from.EocLampHardwareAddress,
		};
	}
	/// <summary>
	/// Each flag and address maps to the property of the same name. A property added to either
	/// class needs a line in both methods to survive a save and load.
	/// </summary>
	internal static HardwareZoneInfoDto Map(HardwareZoneInfoEntity from)
	{
		// Name reaches the DTO only through the constructor. The three id lists are assigned
		// without ToList, so after loading the DTO and the entity refer to the same list objects.
		return new HardwareZoneInfoDto(from.Name)
		{
			Id = from.Id,
			Description = from.Description,
			SequenceIds = from.SequenceIds,
			CmzCollectionIds = from.CmzCollectionIds,
			ParameterCollectionIds = from.ParameterCollectionIds,
			AutoResetHwZoneFatalFault = from.AutoResetHwZoneFatalFault,
			AutoResetHwZoneGateFortressFault = from.AutoResetHwZoneGateFortressFault,
			EocModeSafetyFunctionKeySwitchOn = from.EocModeSafetyFunctionKeySwitchOn,
			ManualModeHardwareAddress = from.ManualModeHardwareAddress,
			AutomaticModeHardwareAddress = from.AutomaticModeHardwareAddress,
			SafetyFunctionHardwareAddress = from.SafetyFunctionHardwareAddress,
			EmergencyStopRelayHardwareAddress = from.EmergencyStopRelayHardwareAddress,
			FaultResetHardwareAddress = from.FaultResetHardwareAddress,
			ReleaseHardwareAddress = from.ReleaseHardwareAddress,
			LampTestHardwareAddress = from.LampTestHardwareAddress,
			AutoLampHardwareAddress = from.AutoLampHardwareAddress,
			SafetyGateLampHardwareAddress = from.SafetyGateLampHardwareAddress,
			EmergencyStopLampHardwareAddress = from.EmergencyStopLampHardwareAddress,
			EocLampHardwareAddress = from.EocLampHardwareAddress,
		};
	}
}
