/*
 * A tree view item that carries the HMI setting configuration it stands for, handed in at
 * construction and replaceable through its settable property.
 */
using System.Windows.Controls;

namespace GarreZa.Hmi.Controls.Wpf.Entities;

public class HmiSettingsTreeViewItem : TreeViewItem
{
    public HmiSettingConfigurationInfo HmiSettingConfigurationInfo { get; set; }
    public HmiSettingsTreeViewItem(HmiSettingConfigurationInfo hmiSettingConfigurationInfo)
    {
        HmiSettingConfigurationInfo = hmiSettingConfigurationInfo;
    }
}
