using Bridelor.Project.Model.Ids;
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;

namespace Bridelor.Project.Model.Dto;

/// <summary>
/// A DTO for <see cref="HardwareZones"/> entity. It will be serialized and saved in database in column <b>Content</b>.
/// </summary>
[DataTransferObject("HwZoneInfo")]
public sealed record HardwareZoneInfoDto : IStorageDto, IEquatable<HardwareZoneInfoDto>
{
	/// <summary>
	/// Each call creates a fresh HardwareZoneId, so two zones built with the same name are still
	/// distinct. A copy made with "with" keeps the Id.
	/// </summary>
	public HardwareZoneInfoDto(string name)
	{
		Name = name;
		Id = new HardwareZoneId(Guid.NewGuid());
		Description = string.Empty;
		// Collections start empty rather than null. Record equality compares these lists by
		// reference, so two zones holding equal but separate lists are not equal.
		SequenceIds = [];
		CmzCollectionIds = [];
		ParameterCollectionIds = [];
	}

	IGuidBasedId IDto.Id => Id;

	public HardwareZoneId Id { get; init; }

	public String Name { get; init; }

	public String Description { get; init; }

	public IReadOnlyList<SequenceId> SequenceIds { get; init; }

	public IReadOnlyList<CmzCollectionId> CmzCollectionIds { get; init; }

	public IReadOnlyList<ParameterCollectionId> ParameterCollectionIds { get; init; }

	/// <summary>
	/// Both fault auto-reset options default to true unless set otherwise.
	/// </summary>
	public bool AutoResetHwZoneFatalFault { get; init; } = true;

	public bool AutoResetHwZoneGateFortressFault { get; init; } = true;

	#region CONSOLE

	// Mode (EOC) on/off
	public Boolean EocModeSafetyFunctionKeySwitchOn { get; init; }

	public Boolean ManualModeHardwareAddress { get; init; }

	public Boolean AutomaticModeHardwareAddress { get; init; }

	// Safety function (FSoE) on/off
	public Boolean SafetyFunctionHardwareAddress { get; init; }

	// E-Stop knob
	public Boolean EmergencyStopRelayHardwareAddress { get; init; }

	// Fault Acknowledge button
	public Boolean FaultResetHardwareAddress { get; init; }

	// Release button
	public Boolean ReleaseHardwareAddress { get; init; }

	// Lamp Test button
	public Boolean LampTestHardwareAddress { get; init; }

	// Automat lamp light.
	public Boolean AutoLampHardwareAddress { get; init; }

	// Safety Gate lamp light.
	public Boolean SafetyGateLampHardwareAddress { get; init; }

	// Emergency Stop lamp light.
	public Boolean EmergencyStopLampHardwareAddress { get; init; }

	// EOC lamp light.
	public Boolean EocLampHardwareAddress { get; init; }

	#endregion
}
