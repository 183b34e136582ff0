/*
 * Holds the folder-name pieces that ConfigurationService combines into paths, with the application
 * folder named after the executing assembly when it is first read.
 */
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Calsavex.AppFactory
{
  public static class AppFactoryConstants
  {
    public static string NameSettingsFolderPathPart { get; } = "Settings";

    public static string NameStorageFolderPathPart { get; } = "Storage";
    
    public static string NameUserDataFolderPathPart { get; } = "UserData";

    public static string NameApplicationDataFolderPathPart { get; } = "ApplicationData";

    public static string NameApplicationFolder { get; private set; } = GetAppName();

    private static string GetAppName()
    {
      const string defaultName = "App";
      string name = defaultName;
      try
      {
        // If reading the assembly name throws, the catch returns the default "App" still held in
        // name.
        name = Assembly.GetExecutingAssembly()?.GetName()?.Name!;
      }
      catch
      {
        return name;
      }
      return name!;
    }
  }
}
