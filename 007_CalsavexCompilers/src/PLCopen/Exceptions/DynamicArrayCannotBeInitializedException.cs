/*
 * Exception rejecting an initializer on a dynamic array; its fixed message carries no details
 * about the array or the value.
 */
using System.Runtime.Serialization;

namespace Calsavex.Compilers.PLCopen.Exceptions;

[Serializable]
public class DynamicArrayCannotBeInitializedException : Exception
{
    protected DynamicArrayCannotBeInitializedException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    internal DynamicArrayCannotBeInitializedException() : base("dynamic arrays must not be initialized")
    {
    }
}
