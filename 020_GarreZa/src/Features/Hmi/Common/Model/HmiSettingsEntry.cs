using Bridelor.Project.Model.Ids;

namespace GarreZa.Features.Hmi.Common.Model;

/// <summary>
/// The editable form of the HMI settings (HmiSettingsDto).
/// </summary>
public class HmiSettingsEntry
{
    public HmiSettingsId Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public bool ShowGlobalSequenceStepReset { get; set; }
}
