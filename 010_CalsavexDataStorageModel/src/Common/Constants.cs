/*
 * Default storage-name prefix and RingPufferSize that DataStoringInfoBuilder starts from.
 */
namespace Calsavex.DataStorage.Model.Common
{
    internal static class Constants
    {
        internal const string DefaultStoragePrefix = "Storage_";
        internal const int DefaultRingPufferSize = 10;
    }
}
