using System.Collections.Generic;
using GarreZa.Hmi.Controls.Wpf.Entities;

namespace GarreZa.Hmi.Controls.Wpf.Interfaces;

/// <summary>
/// Interface for Hmi Settings UserControl
/// </summary>
public interface IHmiSettingsUserControl
{
    /// <summary>
    /// Gets a List of Hmi Setting
    /// </summary>
    List<IHmiSetting> GetHmiSettings();
}
