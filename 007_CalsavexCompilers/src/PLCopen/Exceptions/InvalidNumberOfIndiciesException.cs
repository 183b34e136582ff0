/*
 * Exception for an index list whose length does not fit an array type's dimensions; the message
 * states the type and a count.
 */
using System.Runtime.Serialization;

namespace Calsavex.Compilers.PLCopen.Exceptions;

[Serializable]
public class InvalidNumberOfIndiciesException : Exception
{
    protected InvalidNumberOfIndiciesException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    /// <summary>
    /// The message prints count as the type's dimension count, so callers should pass the
    /// dimensions, not the number of indices given.
    /// </summary>
    internal InvalidNumberOfIndiciesException(Types.IArrayType type, int count) : base($"invalid number of indicies, type '{type}' has {count} dimensions")
    {
    }
}
