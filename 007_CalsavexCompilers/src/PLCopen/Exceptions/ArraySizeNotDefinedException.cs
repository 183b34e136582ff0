/*
 * Exception for an array whose size is undefined, with a fixed message and the standard
 * serialization constructor.
 */
using System.Runtime.Serialization;

namespace Calsavex.Compilers.PLCopen.Exceptions;

[Serializable]
public class ArraySizeNotDefinedException : Exception
{
    public ArraySizeNotDefinedException() : base("array size is undefined")
    {
    }

    protected ArraySizeNotDefinedException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
