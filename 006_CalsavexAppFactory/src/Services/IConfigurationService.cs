/*
 * Exposes the computed folder paths; deriving from ISharedService lets AppServices accept it for
 * registration.
 */
namespace Calsavex.AppFactory.Services
{
  public interface IConfigurationService : ISharedService
  {
    string AppFolderPath { get; }
    string SettingsFolderPath { get; }
    string StorageUserDataFolderPath { get; }
    string StorageApplicationDataFolderPath { get; }
  }
}
