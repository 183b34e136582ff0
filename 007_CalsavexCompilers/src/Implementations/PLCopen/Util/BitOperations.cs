/*
 * Tests one bit of a signed or unsigned 64-bit value by masking it with a one shifted to that
 * position.
 */
namespace Calsavex.Compilers.Implementations.PLCopen.Util
{
    internal static class BitOperations
    {
        public static bool GetBit(this long value, int bitIdx) => (value & (1L << bitIdx)) != 0;

        public static bool GetBit(this ulong value, int bitIdx) => (long)(value & ((ulong)1 << bitIdx)) != 0;
    }
}
