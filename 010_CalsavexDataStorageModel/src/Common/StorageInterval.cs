/*
 * Period each storage covers; it sets the date suffix on storage names.
 */
namespace Calsavex.DataStorage.Model.Common
{
    public enum StorageInterval
    {
        None = 0,
        Year = 1000,
        Month = 2000,
    }
}
