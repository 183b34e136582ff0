
/*
 * Holds one HMI setting configuration: an editable name and description, plus an id, type and
 * group that are fixed once initialized.
 */
namespace GarreZa.Hmi.Controls.Wpf.Entities;
public class HmiSettingConfigurationInfo
{
    public string Name { get; set; }
    public string Description { get; set; }
    public HmiSettingConfigurationId Id { get; init; }
    public HmiSettingTypeId TypeId { get; init; }
    public GroupInfoId GroupId { get; init; }
}
