/*
 * Chooses a packing mode from a byte size and caps it by an alignment strategy.
 */
namespace Calsavex.Compilers.Implementations.PLCopen.Util
{
    internal static class PackModeCreate
    {
        public static PackMode FromSize(int size, AlignmentStrategy strategy)
        {
            var pm = FromSize(size);

            // The enum numeric values are compared, so the smaller of the strategy and the
            // size-derived mode wins.
            return (int)strategy < (int)pm ? (PackMode)strategy : pm;
        }

        /// <summary>
        /// Rounds down to the largest of 8, 4, 2 or 1 that does not exceed size: 6 gives Byte4, and
        /// 0 or a negative size gives Byte1.
        /// </summary>
        private static PackMode FromSize(int size)
        {
            if (size >= 8)
                return PackMode.Byte8;
            if (size >= 4)
                return PackMode.Byte4;
            if (size >= 2)
                return PackMode.Byte2;
            return PackMode.Byte1;
        }
    }
}
