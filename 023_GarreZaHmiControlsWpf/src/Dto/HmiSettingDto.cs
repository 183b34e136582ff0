using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using GarreZa.Hmi.Controls.Wpf.Entities;

namespace GarreZa.Hmi.Controls.Wpf.Dto;

/// <summary>
/// Being a record, two instances are equal only when all four members are equal; members are set
/// only at creation.
/// </summary>
public record HmiSettingDto : IStorageDto
{
    /// <summary>
    /// HMI setting of the group
    /// </summary>
    public IHmiSetting HmiSetting { get; init; }

    /// <summary>
    /// Group information about the group
    /// </summary>
    public GroupInfo GroupInfo { get; init; }

    /// <summary>
    /// Id of the group
    /// </summary>
    public IGuidBasedId Id { get; init; }

    /// <summary>
    /// Name of the group
    /// </summary>
    public string Name { get; init; }
}
