/*
 * Checks whether an object equals any of the given values, using the object's own Equals.
 */
using System.Linq;

namespace Calsavex.Compilers.Implementations.PLCopen.Util
{
    internal static class ObjectExtensions
    {
        public static bool EqualsAnyOf(this object obj, params object[] others)
            => others.Any(o => obj.Equals(o));
    }
}
