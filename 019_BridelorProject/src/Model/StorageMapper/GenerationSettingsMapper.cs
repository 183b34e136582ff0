/*
 * Copies code generation settings between the DTO and the storage entity field by field, with no
 * defaults, checks or conversions applied. Every flag, the PLC interval, the title, the web view
 * address and button title and the network share pass through unchanged in both directions.
 */
namespace Bridelor.Project.Model.StorageMapper;

using global::Bridelor.Project.Model.Dto;
using global::Bridelor.Project.Storage.FileCodeGenerationSettings;

internal static class GenerationSettingsMapper
{
	internal static GenerationSettingsEntity Map(GenerationSettingsDto from)
	{
		// Name is set on the entity here, while loading passes it through the DTO constructor
		// instead. The entity's AddEmptyStartage receives the DTO's AddEmptyStartpage and the load
		// below maps it back, so those two spellings must stay paired when either side is renamed.
		return new GenerationSettingsEntity()
		{
			Id = from.Id,
			Name = from.Name,
			Description = from.Description,
			PlcInterval = from.PlcInterval,
			Title = from.Title,
			EnableProcessMonitor = from.EnableProcessMonitor,
			EnableDeviceMonitor = from.EnableDeviceMonitor,
			EnableTimeSync = from.EnableTimeSync,
			EnableAlarmHistory = from.EnableAlarmHistory,
			EnableSetValueHistory = from.EnableSetValueHistory,
			EnableLogicLayerView = from.EnableLogicLayerView,
			EnableSystemLayerView = from.EnableSystemLayerView,
			EnableDiagnoseView = from.EnableDiagnoseView,
			AddEmptyStartage = from.AddEmptyStartpage,
			KeepSourceFiles = from.KeepSourceFiles,
			EnableWebView = from.EnableWebView,
			WebViewAddress = from.WebViewAddress,
			WebViewButtonTitle = from.WebViewButtonTitle,
			NetworkShare = from.NetworkShare,
			TransferHmiFiles = from.TransferHmiFiles,
			AddAutomaticReleaseJumps = from.AddAutomaticReleaseJumps,
			OperandsInitializationOnce = from.OperandsInitializationOnce,
			AddLicensingCode = from.AddLicensingCode,
			RemoveHardwareAddressDeclarations = from.RemoveHardwareAddressDeclarations,
			GenerateCodeForThirdPartyHMI = from.GenerateCodeForThirdPartyHMI,
			GenerateMappingSimulation = from.GenerateMappingSimulation,
		};
	}
	internal static GenerationSettingsDto Map(GenerationSettingsEntity from)
	{
		// Only Name goes through the constructor; the remaining fields match the save direction
		// one for one. A field added to one method needs the same line in the other, or its value
		// is lost on a save and load round trip.
		return new GenerationSettingsDto(from.Name)
		{
			Id = from.Id,
			Description = from.Description,
			PlcInterval = from.PlcInterval,
			Title = from.Title,
			EnableProcessMonitor = from.EnableProcessMonitor,
			EnableDeviceMonitor = from.EnableDeviceMonitor,
			EnableTimeSync = from.EnableTimeSync,
			EnableAlarmHistory = from.EnableAlarmHistory,
			EnableSetValueHistory = from.EnableSetValueHistory,
			EnableLogicLayerView = from.EnableLogicLayerView,
			EnableSystemLayerView = from.EnableSystemLayerView,
			EnableDiagnoseView = from.EnableDiagnoseView,
			AddEmptyStartpage = from.AddEmptyStartage,
			KeepSourceFiles = from.KeepSourceFiles,
			EnableWebView = from.EnableWebView,
			WebViewAddress = from.WebViewAddress,
			WebViewButtonTitle = from.WebViewButtonTitle,
			NetworkShare = from.NetworkShare,
			TransferHmiFiles = from.TransferHmiFiles,
			AddAutomaticReleaseJumps = from.AddAutomaticReleaseJumps,
			OperandsInitializationOnce = from.OperandsInitializationOnce,
			AddLicensingCode = from.AddLicensingCode,
			RemoveHardwareAddressDeclarations = from.RemoveHardwareAddressDeclarations,
			GenerateCodeForThirdPartyHMI = from.GenerateCodeForThirdPartyHMI,
			GenerateMappingSimulation = from.GenerateMappingSimulation,
		};
	}
}
