/*
 * Pairs an HMI settings user control with the id of the group it belongs to.
 */
using GarreZa.Hmi.Controls.Wpf.Interfaces;

namespace GarreZa.Hmi.Controls.Wpf.Entities;

public class HmiSettingUserControlInfo
{
    public IHmiSettingsUserControl UserControl { get; set; }
    public GroupInfoId GroupInfoId { get; set; }
}
