/*
 * Shared service that loads and saves application settings and raises an event carrying
 * setting-change information.
 */
using Amarok.Events;
using Calsavex.AppFactory;

namespace GarreZa.Settings.Service;

interface IAppSettingsService : ISharedService
{
    Event<AppSettingChangedInformation> SettingsChangedEvent { get; }

    AppSettings LoadedAppSettings { get; }
    
    void LoadAppSettings();

    void SaveAppSettings();
}
