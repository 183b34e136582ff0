/*
 * Exception raised when indexing an array type treated as dynamic, whose bounds are only set at
 * runtime; the message includes the array type's string form.
 */
using System.Runtime.Serialization;
using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.PLCopen.Exceptions;

[Serializable]
public class DynamicArrayCannotBeIndexedException : Exception
{
    protected DynamicArrayCannotBeIndexedException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    /// <summary>
    /// Takes the array type so that the error names which declaration was indexed.
    /// </summary>
    internal DynamicArrayCannotBeIndexedException(IArrayType type) : base($"can not index dynamic array since it is not clear how it will be defined at runtime, type: '{type}'")
    {
    }
}
