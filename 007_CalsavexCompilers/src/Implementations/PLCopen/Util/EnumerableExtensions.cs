/*
 * Sequence helpers for hashing, bounded counting and duplicate checks, each working by plain
 * enumeration.
 */
using System.Collections.Generic;
using System.Linq;

namespace Calsavex.Compilers.Implementations.PLCopen.Util
{
    internal static class EnumerableExtensions
    {
        public static int CombinedHashCode<T>(this IEnumerable<T> col)
        {
            var code = 0;
            foreach (var e in col)
                code = unchecked(code * 31 + e?.GetHashCode()) ?? 0;
            return code;
        }

        /// <summary>
        /// Stops enumerating once count elements are seen: count 3 over five items returns false
        /// after the third. Any count of 0 or less always returns false.
        /// </summary>
        public static bool HasCountLessThan<T>(this IEnumerable<T> col, int count)
        {
            var ct = 0;
            foreach (var _ in col)
                if (++ct >= count)
                    return false;

            return ct < count;
        }

        public static bool HasUniqueValues<T>(this IEnumerable<T> col)
        {
            // Each element is compared against the whole sequence, itself included, hence the test
            // for more than one match. A null element never matches, so repeated nulls pass.
            foreach (var elem in col)
                if (col.Count(val => elem?.Equals(val) == true) > 1)
                    return false;

            return true;
        }
    }
}
