/*
 * Internal numbered codes for Guid, DateTimeOffset, integer, float and text values.
 */
namespace Calsavex.DataStorage.Model.Common
{
    internal enum DataTypes
    {
        None = 0,
        Guid = 1000,
        DateTimeOffset = 2000,
        Integer = 3000,
        Float = 4000,
        Text = 5000,
    }
}
