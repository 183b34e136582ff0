/*
 * Works out the application's folder layout once, at construction: an app folder named by
 * AppFactoryConstants.NameApplicationFolder under the user's ApplicationData special folder, with
 * Settings and Storage beneath it, and UserData and ApplicationData beneath Storage. The paths are
 * only combined; no folder is created here.
 */
using Calsavex.AppFactory.Services;
using System;

namespace Calsavex.AppFactory.Services
{
  internal class ConfigurationService : IConfigurationService
  {
    public string AppFolderPath { get; }

    public string SettingsFolderPath { get; }

    public string StorageUserDataFolderPath { get; }

    public string StorageApplicationDataFolderPath { get; }

    public ConfigurationService()
    {
      var specialFolder = Environment.SpecialFolder.ApplicationData;
      var path = Environment.GetFolderPath(specialFolder);

      this.AppFolderPath = System.IO.Path.Combine(path, AppFactoryConstants.NameApplicationFolder);
      this.SettingsFolderPath = System.IO.Path.Combine(AppFolderPath, AppFactoryConstants.NameSettingsFolderPathPart);
      var storageFolderPath = System.IO.Path.Combine(AppFolderPath, AppFactoryConstants.NameStorageFolderPathPart);
      // With app data at "/home/u/.config" and an assembly named "Calsavex.App", this gives
      // "/home/u/.config/Calsavex.App/Storage/UserData".
      this.StorageUserDataFolderPath = System.IO.Path.Combine(storageFolderPath, AppFactoryConstants.NameUserDataFolderPathPart);
      this.StorageApplicationDataFolderPath = System.IO.Path.Combine(storageFolderPath, AppFactoryConstants.NameApplicationDataFolderPathPart);
    }
  }
}
