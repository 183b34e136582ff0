/*
 * Exception for an index outside an array's bounds, with one constructor that reports the
 * dimension's bounds and one that reports just the index.
 */
using System.Runtime.Serialization;
using Calsavex.Compilers.PLCopen.ValueTypes;

namespace Calsavex.Compilers.PLCopen.Exceptions;

[Serializable]
public class IndexOutOfBoundsException : Exception
{
    protected IndexOutOfBoundsException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    internal IndexOutOfBoundsException(ArrayDimension dimension, long idx) : base($"index '{idx}' out of bounds, array bounds: '{dimension}'")
    {
    }
    
    /// <summary>
    /// For callers without an ArrayDimension at hand, so the message omits the bounds.
    /// </summary>
    internal IndexOutOfBoundsException(long idx) : base($"index '{idx}' out of bounds")
    {
    }
}
