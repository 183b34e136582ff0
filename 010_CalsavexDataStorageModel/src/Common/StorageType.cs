/*
 * Backend kind; DataStoringInfoBuilder.Build supports FileJson and SqLite, and any other value
 * throws.
 */
namespace Calsavex.DataStorage.Model.Common
{
    public enum StorageType
    {
        None = 0,
        FileJson = 1000,
        SqLite = 2000,
    }
}
