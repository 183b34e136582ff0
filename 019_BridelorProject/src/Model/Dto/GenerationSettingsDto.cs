/*
 * Holds one named set of code-generation options as an immutable storage record. The constructor
 * gives each instance a new GUID-based id, sets the text fields to empty strings and sets fixed
 * starting values for the interval and several flags. After construction, values change only
 * through object initializers or with-expressions.
 */
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Dto;

public sealed record GenerationSettingsDto : IStorageDto
{
    public GenerationSettingsDto(string name)
    {
        Name = name;
        // A new Guid on each call means two settings built with the same name still differ by Id,
        // so record equality never treats them as equal.
        Id = new GenerationSettingsId(Guid.NewGuid());
        Description = string.Empty;
        Title = string.Empty;
        WebViewAddress = string.Empty;
        WebViewButtonTitle = string.Empty;
        NetworkShare = string.Empty;
        EnableAlarmHistory = true;
        EnableDeviceMonitor = false;
        EnableDiagnoseView = false;
        EnableLogicLayerView = true;
        EnableProcessMonitor = false;
        EnableSetValueHistory = true;
        EnableSystemLayerView = true;
        EnableTimeSync = false;
        PlcInterval = 500;
        AddAutomaticReleaseJumps = true;
        AddLicensingCode = true;
    }

    /// <summary>
    /// Explicit implementation returns the typed Id through IDto as IGuidBasedId, so code holding
    /// only the base interface sees the same value.
    /// </summary>
    IGuidBasedId IDto.Id => Id;

    public GenerationSettingsId Id { get; init; }

    public string Name { get; init; }
    public string Description { get; init; }
    public int PlcInterval { get; init; }
    public string Title { get; init; }
    public bool EnableProcessMonitor { get; init; }
    public bool EnableDeviceMonitor { get; init; }
    public bool EnableTimeSync { get; init; }
    public bool EnableAlarmHistory { get; init; }
    public bool EnableSetValueHistory { get; init; }
    public bool EnableLogicLayerView { get; init; }
    public bool EnableSystemLayerView { get; init; }
    public bool EnableDiagnoseView { get; init; }
    /// <summary>
    /// Of the properties from here on, the constructor sets only AddAutomaticReleaseJumps,
    /// AddLicensingCode and the three strings, so the rest start false.
    /// </summary>
    public bool AddEmptyStartpage { get; init; }
    public bool KeepSourceFiles { get; init; }
    public bool EnableWebView { get; init; }
    public string WebViewAddress { get; init; }
    public string WebViewButtonTitle { get; init; }
    public string NetworkShare { get; init; }
    public bool TransferHmiFiles { get; init; }
    public bool AddAutomaticReleaseJumps { get; init; }
    public bool OperandsInitializationOnce { get; init; }
    public bool AddLicensingCode { get; init; }
    public bool RemoveHardwareAddressDeclarations { get; init; }
    public bool GenerateCodeForThirdPartyHMI { get; init; }
    public bool GenerateMappingSimulation { get; init; }
}
