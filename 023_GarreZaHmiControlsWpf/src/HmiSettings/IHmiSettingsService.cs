using System.Collections.Generic;
using GarreZa.Hmi.Controls.Wpf.Dto;
using GarreZa.Hmi.Controls.Wpf.Entities;
using GarreZa.Hmi.Controls.Wpf.Interfaces;

namespace GarreZa.Hmi.Controls.Wpf.HmiSettings
{
    /// <summary>
    /// Interface for Hmi Settings Service
    /// </summary>
    public interface IHmiSettingsService
    {
        /// <summary>
        /// Getter/Setter for Hmi Settings List
        /// </summary>
        List<IHmiSetting> HmiSettingsList { get;  set; }
        /// <summary>
        /// Getter/Setter for Groups
        /// </summary>
        List<GroupInfo> Groups { get; set; }
        /// <summary>
        /// Returns a Hmi Settings UserControl with it's Hmi Settings ViewModel from a given GroupInfoId.
        /// </summary>
        IHmiSettingsUserControl Get(GroupInfoId id);
        /// <summary>
        /// Returns a GroupInfo by GroupInfoId
        /// </summary>
        GroupInfo GetGroup(GroupInfoId group);
        /// <summary>
        /// Saves all settings
        /// </summary>
        List<HmiSettingDto> SaveSettings();
        /// <summary>
        /// Updates all settings
        /// </summary>
        void UpdateSettings(GroupInfoId id);
    }
}
